/*
 * Sliding-tile lock on a grid of m_ColCount columns stored row by row in m_MyKey, where 0 marks
 * the empty cell, -1 marks a cell with no tile, and a value k moves m_MoveTrans[k - 1]. A click
 * slides the clicked tile into an empty neighbour, diagonals included, and the lock opens once
 * m_MyKey equals m_Key.
 */
using UnityEngine;
using DG.Tweening;

public class LockChessMoveBase : LockBase
{
    public RectTransform[] m_MoveTrans;

    public int m_ColCount;

    public Vector2 m_RegionPos;

    public Vector2 m_Distance;

    public int[] m_Key;
    public int[] m_MyKey;

    protected override void OpenInit()
    {
        base.OpenInit();
        for (int i = 0; i < m_Key.Length; i++)
        {
            if (m_Key[i] == -1 || m_Key[i] == 0) continue;
            int row = i / m_ColCount;
            int col = i % m_ColCount;
            // Cell i sits at (col * m_Distance.x, -row * m_Distance.y) from m_RegionPos; with 3
            // columns, cell 5 is row 1, col 2, so it lands at (2 * x, -y).
            m_MoveTrans[m_Key[i] - 1].anchoredPosition = new Vector2(col * m_Distance.x, -row * m_Distance.y) + m_RegionPos;
        }
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button, 1);
        // Clicks on the empty cell or on a tile-less cell do nothing.
        if (m_MyKey[index] == 0 || m_MyKey[index] == -1)
            return;

        int row = index / m_ColCount;
        int col = index % m_ColCount;
        int target = -1;
        // Edge columns only look inward, so the search never wraps into the neighbouring row.
        if (col == 0)
        {
            if (m_MyKey[index + 1] == 0)
                target = index + 1;
            else
            {
                int up = index + m_ColCount;
                int down = index - m_ColCount;
                if (up < m_MyKey.Length)
                {
                    if (m_MyKey[up] == 0)
                        target = up;
                    else if (m_MyKey[up + 1] == 0)
                        target = up + 1;
                }
                // The row at index - m_ColCount is checked last and overwrites any target found in
                // the other row; within each row the same column is tried before the diagonal.
                if (down >= 0)
                {
                    if (m_MyKey[down] == 0)
                        target = down;
                    else if (m_MyKey[down + 1] == 0)
                        target = down + 1;
                }
            }
        }
        else if (col == m_ColCount - 1)
        {
            if (m_MyKey[index - 1] == 0)
                target = index - 1;
            else
            {
                int up = index + m_ColCount;
                int down = index - m_ColCount;
                if (up < m_MyKey.Length)
                {
                    if (m_MyKey[up] == 0)
                        target = up;
                    else if (m_MyKey[up - 1] == 0)
                        target = up - 1;
                }
                if (down >= 0)
                {
                    if (m_MyKey[down] == 0)
                        target = down;
                    else if (m_MyKey[down - 1] == 0)
                        target = down - 1;
                }
            }
        }
        else
        {
            // Middle cells try right before left, then, in each row, the same column, the left
            // diagonal and the right diagonal, in that order.
            if (m_MyKey[index + 1] == 0)
                target = index + 1;
            else if (m_MyKey[index - 1] == 0)
                target = index - 1;
            else
            {
                int up = index + m_ColCount;
                int down = index - m_ColCount;
                if (up < m_MyKey.Length)
                {
                    if (m_MyKey[up] == 0)
                        target = up;
                    else if (m_MyKey[up - 1] == 0)
                        target = up - 1;
                    else if (m_MyKey[up + 1] == 0)
                        target = up + 1;
                }
                if (down >= 0)
                {
                    if (m_MyKey[down] == 0)
                        target = down;
                    else if (m_MyKey[down - 1] == 0)
                        target = down - 1;
                    else if (m_MyKey[down + 1] == 0)
                        target = down + 1;
                }
            }
        }

        // With no empty neighbour, the tile stays where it is.
        if (target == -1) return;

        row = target / m_ColCount;
        col = target % m_ColCount;

        m_MoveTrans[m_MyKey[index] - 1].DOAnchorPos(
            new Vector2(col * m_Distance.x, -row * m_Distance.y) + m_RegionPos, 0.1f);

        // The array swap happens at once while the 0.1 s tween is still running, so the solved
        // check below already sees the new layout.
        m_MyKey[target] = m_MyKey[index];
        m_MyKey[index] = 0;
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
                return;
        }

        LockOpen();
    }
}
