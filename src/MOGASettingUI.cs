/*
 * Frame for a three-entry settings popup. Indices 0 and 1 share a row, and index 2 sits alone on
 * another row.
 */
using UnityEngine;


/// <summary>
/// 设置菜单：背景音乐声音、打击音效声音、震动（可左右操作方向盘）、按键设置、语言
/// </summary>
public class MOGASettingUI : MOGABaseUI
{
    public KWPopupPanel settingPanel;

    protected override void InitData()
    {
        base.InitData();
        this.m_frameCount = 0;
        maxButtonNum = 3;
        framePoss = new Vector2[maxButtonNum];
        frameSizes = new Vector2[maxButtonNum];
    }

    /// <summary>
    /// 生成方框
    /// </summary>
    public override void GenerateFrame()
    {
        base.GenerateFrame();
        settingPanel.AddWidget(_framePanel, 3);
    }


    /// <summary>
    /// 更新框
    /// </summary>
    public override void RefreshFrame()
    {
        base.RefreshFrame();

    }

    /// <summary>
    /// 在外部调用按键移动的时候调用
    /// </summary>
    /// <param name="mogaMove"></param>
    public override void MoveFrame(MOGAMove mogaMove)
    {
        base.MoveFrame(mogaMove);

        if (mogaMove == MOGAMove.Up || mogaMove == MOGAMove.Down)
        {
            // Up and Down both toggle between rows: 0 or 1 goes to 2, and 2 goes to 0, so a return
            // lands on 0 even when the row was left from 1.
            if (m_frameCount < 2)
            {
                m_frameCount = 2;
            }
            else
            {
                m_frameCount = 0;
            }
        }
        else
        {
            // Left and Right swap 0 and 1 and leave 2 in place.
            if (m_frameCount == 0)
            {
                m_frameCount = 1;
            }
            else if (m_frameCount == 1)
            {
                m_frameCount = 0;
            }
        }
        RefreshFrame();
    }
}
