/*
 * Moves a selection frame through 23 equipment slots on a draggable panel. The panel scrolls so
 * the selected slot stays in view. The Up and Down routes depend on whether the top-secret flag
 * was set when the object was built.
 */
using UnityEngine;




public class MOGAEquipUI : MOGABaseUI
{

    public KWPanel equipDragPanel;

    public bool isOpenTopSecret;

    protected override void InitData()
    {
        base.InitData();
        this.m_frameCount = 0;
        maxButtonNum = 23;
        framePoss = new Vector2[maxButtonNum];
        frameSizes = new Vector2[maxButtonNum];
        // Read once here, so a later unlock does not change navigation for this instance.
        this.isOpenTopSecret = Config.GetInstance().m_topSecretUnlocked; 
    }

    public override void GenerateFrame()
    {
        base.GenerateFrame();
        equipDragPanel.AddWidget(_framePanel, 3);
    }

    public void DeleteFrame()
    {
        equipDragPanel.RemoveWidget(_framePanel);
    }

    public override void RefreshFrame()
    {
        base.RefreshFrame();

        // Scrolls the panel by the slot's height plus 40 per index past 4: with frameCount 10 and
        // framePoss[10].y = 100, y becomes -100 - 240 = -340.
        equipDragPanel.localPosition = new Vector2(Screen.width/2, -framePoss[frameCount].y - (frameCount-4) * 40);
    }

    public override void MoveFrame(MOGAMove mogaMove)
    {
        base.MoveFrame(mogaMove);
        if (mogaMove == MOGAMove.Up)
        {
            // With the flag set, indices cycle from 0 to 21 and 22 is never reached.
            if (this.isOpenTopSecret)
            {
                if (--m_frameCount < 0)
                {
                    m_frameCount = 21;
                }
            }
            else
            {
                // Without the flag, 18 to 21 are skipped: Up from 22 goes to 17, and Up from 0
                // wraps to 22.
                if (m_frameCount == 22)
                {
                    m_frameCount = 17;
                }
                else if (--m_frameCount < 0)
                {
                    m_frameCount = 22;
                }

            }
        }
        else if (mogaMove == MOGAMove.Down)
        {
            if (this.isOpenTopSecret)
            {
                if (++m_frameCount > 21)
                {
                    m_frameCount = 0;
                }
            }
            else
            {
                // This is the matching skip for Down: 17 jumps to 22, and 22 wraps to 0.
                if (m_frameCount == 17)
                {
                    m_frameCount = 22;
                }
                else if (++m_frameCount > 22)
                {
                    m_frameCount = 0;
                }
            }
        }
        RefreshFrame();
    }
}
