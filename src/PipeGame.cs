/*
 * An empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class PipeGame : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
