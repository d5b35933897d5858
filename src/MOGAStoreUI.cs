/*
 * Frame for five vertically stacked store entries on the drag panel. Up and Down wrap around.
 */
using UnityEngine;


/// <summary>
/// 商店：返回上一级、游戏币（整合在一起）
/// </summary>
public class MOGAStoreUI : MOGABaseUI
{
    public KWPanel storeDragPanel;

    protected override void InitData()
    {
        base.InitData();
        this.m_frameCount = 0;
        maxButtonNum = 5;
        framePoss = new Vector2[maxButtonNum];
        frameSizes = new Vector2[maxButtonNum];

    }

    public override void GenerateFrame()
    {
        base.GenerateFrame();
        storeDragPanel.AddWidget(_framePanel, 3);
    }

    public override void RefreshFrame()
    {
        base.RefreshFrame();

    }

    public override void MoveFrame(MOGAMove mogaMove)
    {
        base.MoveFrame(mogaMove);
        if (mogaMove == MOGAMove.Up)
        {
            // Up from 0 gives -1 + 5 = 4, and Down from 4 gives 5 - 5 = 0.
            if (--m_frameCount < 0)
            {
                m_frameCount += maxButtonNum;
            }
        }
        else if (mogaMove == MOGAMove.Down)
        {

            if (++m_frameCount > maxButtonNum - 1)
            {
                m_frameCount -= maxButtonNum;
            }

        }
        RefreshFrame();

    }

}
