/*
 * Base for characters: adds scaled frame time to m_timer every frame.
 */
using UnityEngine;
public class ChacaterBase : MonoBehaviour
{
    public ChacaterName m_ChacaterName;
    protected float m_timer;

    protected virtual void Update() {
        m_timer += Time.deltaTime;
    }
}
