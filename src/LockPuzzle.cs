/*
 * Swaps puzzle tiles in pairs and opens the lock once every tile sits in its target grid cell.
 * Btn_TriggerClick keeps the first clicked tile in m_selectImage, swaps local positions on the
 * second click, then clears the selection and checks the whole board. Btn_Open also offers a skip
 * that opens the lock directly until the lock's operation has been recorded.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class LockPuzzle : LockBase
{
    /// <summary>
    /// The first tile of a pending pair; null when no tile is waiting.
    /// </summary>
    UnityEngine.UI.Image m_selectImage;

    public override void LockOpen()
    {
        base.LockOpen();
    }

    public override void Btn_Close()
    { base.Btn_Close(); }
    public override void Btn_Open()
    {
        base.Btn_Open();

        if (!GameDataManager.GetOpreationData(m_OpreationName))
        {

            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowSkipBtn(4,
                () =>
                {
                    TDGAItem.OnPurchase("Skip2_2", 1, 4);
                    this.LockOpen();
                });
        }
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        PuzzleInfo curSelect = m_Triggers[index].GetComponent<PuzzleInfo>();

        // Clicking the selected tile again keeps it selected rather than swapping it with itself.
        if (m_selectImage == m_Triggers[index])
        {
            return;
        }

        if (m_selectImage == null)
        {
            m_selectImage = m_Triggers[index];
            return;
        }

        PuzzleInfo lastSelect = m_selectImage.GetComponent<PuzzleInfo>();

        /*位置互换*/
        Vector3 curPos = curSelect.transform.localPosition;
        Vector3 lastPos = lastSelect.transform.localPosition;

        /*交换改变过的图片的缓存位置*/
        curSelect.transform.localPosition = lastPos;
        lastSelect.transform.localPosition = curPos;


        m_selectImage = null;

        /*判断是否拼图成功*/
        bool isSolved = true;

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            PuzzleInfo info = m_Triggers[i].GetComponent<PuzzleInfo>();
            Vector3 pos = info.transform.localPosition;

            float parentX = 234;
            float parentY = -109.6f;
            // Maps a local position back to a column and row: x + 234 over 65, and y - 109.6 over
            // 71 negated, each rounded to the nearest integer. For example, pos (-169, 38.6) gives
            // column 1 and row 1, which must equal PuzzleInfo.m_Pos for that tile.
            int curPosx = Convert.ToInt32((pos.x + parentX) / 65d);
            int curPosY = Convert.ToInt32((pos.y + parentY) / 71d) * -1;

            if (info.m_Pos.x != curPosx || info.m_Pos.y != curPosY)
            {
                isSolved = false;
                break;
            }
        }


        if (isSolved)
        {
            Debug.Log("拼图成功");
            this.LockOpen();
        }
        else
        {
            Debug.Log("拼图失败");
        }
    }
}
