/*
 * Confirms the rank-up screen with A. The check is skipped while isUpgradableUpdate is set, so
 * that screen's input is left alone.
 */
using UnityEngine;





public class MOGARankup : MOGABase
{

    public bool isUpgradableUpdate;

    protected override void Update()
    {
        base.Update();

        if (!m_isUpdate || isUpgradableUpdate)
            return;

        mogaGamePad.Update();

        if (!mogaGamePad.GetConnection())
            return;
        if (mogaGamePad.GetKey(MOGAKeyCode.A))
        {
            playUI.RankupCallBackOk();
        }

    }


}
