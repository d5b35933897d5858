/*
 * Moves a frame among five mission-screen targets that live on different parents. Index 0 is on
 * topRightPanel, and 2 to 4 are on bottomPanel. Index 1 is a separate GameObject shown or hidden
 * in place of the frame. Each move records the old index so RefreshFrame can detach from the old
 * parent before attaching to the new one.
 */
using UnityEngine;


/// <summary>
/// 关卡选择的菜单：当前开放的关卡（可拖动查看未开放的） 二周目（每关12种方式的分数是否大于1）<br/>
///   全部（收集了哪些，能收集到什么） 返回上一级（hot） 房间内的商店  <br/>   房间内的装备
/// </summary>
public class MOGAMissionUI : MOGABaseUI
{
    public WarRoom warRoom;


    public KWPanel bottomPanel;

    public KWPanel topRightPanel;

    public GameObject objGamePadFrame;

    protected override void InitData()
    {
        base.InitData();
        // Starts on index 3, while _lastFrameCount keeps its default 0.
        this.m_frameCount = 3;
        maxButtonNum = 5;
        framePoss = new Vector2[maxButtonNum];
        frameSizes = new Vector2[maxButtonNum];

    }


    public override void GenerateFrame()
    {
        base.GenerateFrame();

    }

    public void SetFramePos(Vector2 mFramePos)
    {
        _framePanel.localPosition = mFramePos;
    }


    public override void RefreshFrame()
    {

        base.RefreshFrame();
        // Detaches by the previous index: 0 leaves topRightPanel, 1 hides objGamePadFrame, and 2
        // to 4 leave bottomPanel.
        if (_lastFrameCount == 0)
        {
            topRightPanel.RemoveWidget(_framePanel);
        }
        else if (_lastFrameCount == 1)
        {
            objGamePadFrame.SetActive(false);

        }
        else if (_lastFrameCount > 1)
        {
            bottomPanel.RemoveWidget(_framePanel);

        }

        // Attaches by the new index with the same grouping, so the parent always matches the
        // current selection.
        if (m_frameCount == 0)
        {
            topRightPanel.AddWidget(_framePanel, 9);
        }
        else if (m_frameCount == 1)
        {
            objGamePadFrame.SetActive(true);
        }
        else if (m_frameCount > 1)
        {
            bottomPanel.AddWidget(_framePanel, 3);
        }




    }


    public override void MoveFrame(MOGAMove mogaMove)
    {
        base.MoveFrame(mogaMove);

        // Must be saved before the index changes, or RefreshFrame would detach from the wrong
        // parent.
        _lastFrameCount = m_frameCount;
        if (mogaMove == MOGAMove.Up)
        {

            // Up: 0 goes to 4, 1 goes to 0, and every bottom index goes to 1.
            if (m_frameCount == 0)
            {
                m_frameCount = 4;
            }
            else if (m_frameCount == 1)
            {
                m_frameCount = 0;

            }
            else
            {
                m_frameCount = 1;
            }


        }
        else if (mogaMove == MOGAMove.Down)
        {

            // Down: 0 goes to 1, 1 goes to 3, and every bottom index goes to 0.
            if (m_frameCount == 0)
            {
                m_frameCount = 1;
            }
            else if (m_frameCount == 1)
            {

                m_frameCount = 3;

            }
            else
            {
                m_frameCount = 0;
            }

        }
        else if (mogaMove == MOGAMove.Left)
        {
            // On index 1, Left and Right page the mission through warRoom and leave the frame
            // where it is; on 2 to 4 they cycle along the bottom row.
            if (m_frameCount == 1)
            {
                warRoom.GamePadSelectMission(true);
            }
            else if (m_frameCount == 2)
            {
                m_frameCount = 4; 

            }
            else if (m_frameCount == 3)
            {
                m_frameCount = 2;

            }
            else if (m_frameCount == 4)
            {
                m_frameCount = 3;
            }

        }
        else if (mogaMove == MOGAMove.Right)
        {

            if (m_frameCount == 1)
            {
                warRoom.GamePadSelectMission(false);
            }
            else if (m_frameCount == 2)
            {
                m_frameCount = 3;

            }
            else if (m_frameCount == 3)
            {
                m_frameCount = 4;

            }
            else if (m_frameCount == 4)
            {

                m_frameCount = 2; 

            }

        }

        RefreshFrame();
    }
}
