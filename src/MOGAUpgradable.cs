/*
 * While isUpdate is set and the pad is connected, A answers yes and B answers no to the upgrade
 * prompt, with null as the argument.
 */
using UnityEngine;


public class MOGAUpgradable : MOGABase
{



    protected override void Update()
    {
        base.Update();

        if (!m_isUpdate)
            return;

        mogaGamePad.Update();

        if (!mogaGamePad.GetConnection())
            return;

        if (mogaGamePad.GetKey(MOGAKeyCode.A))
        {
            playUI.UpgradableIndicateYes(null);
        }

        if (mogaGamePad.GetKey(MOGAKeyCode.B))
        {

            playUI.UpgradableIndicateNo(null);
        }

    }





}
