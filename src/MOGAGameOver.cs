/*
 * Polls the shared pad each frame while isUpdate is set and the pad is connected. Left and Right
 * move the game-over menu's frame. A runs the entry under the frame.
 */
using UnityEngine;

/// <summary>
/// 继续游戏的菜单：回到主菜单、重打本关
/// </summary>
public class MOGAGameOver : MOGABase
{

    public MOGAGameOver()
    {
      
    }

    protected override void Update()
    {
        base.Update();

        if (!m_isUpdate)
            return;

        mogaGamePad.Update();

        if (!mogaGamePad.GetConnection())
            return;


        if (mogaGamePad.GetKey(MOGAKeyCode.Left))
        {
            playUI.mogaGameOverUI.MoveFrame(MOGAMove.Left);
        }


        if (mogaGamePad.GetKey(MOGAKeyCode.Right))
        {
            playUI.mogaGameOverUI.MoveFrame(MOGAMove.Right);
           
        }


        if (mogaGamePad.GetKey(MOGAKeyCode.A))
        {
            // Index 0 returns to the menu and 1 retries; other indices do nothing.
            if (playUI.mogaGameOverUI.frameCount == 0)
            {
                playUI.GameOverCallBackMenu();


            }
            else if (playUI.mogaGameOverUI.frameCount == 1)
            {

                playUI.GameOverCallBackRetry();

            }
        }
    }


}
