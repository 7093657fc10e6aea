/*
 * Holds a per-object position value, m_Pos, set in the Inspector.
 */
using UnityEngine;

public class PuzzleInfo : MonoBehaviour
{
    public Vector2 m_Pos;
    
}
