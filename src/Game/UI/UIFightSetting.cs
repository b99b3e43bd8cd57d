/*
 * Pause menu over the fight. Opening it sets Time.timeScale to 0, which freezes scaled-time
 * updates such as the fight panel's cooldowns, and the cancel, back-home and GoNo buttons set it
 * back to 1 before closing. The music and sound toggles flip the SoundMgr mute flags and show them
 * on two child indicators. Logout asks for confirmation, then closes panels, clears data and
 * reloads the Trunk scene.
 */
using UnityEngine;

namespace Game.UI
{
    public class UIFightSetting : UIPanelBase
    {
        public Transform MusicOnOff;
        public Transform SoundOnOff;
        protected override void OnOpen()
        {
            base.OnOpen();
            Time.timeScale = 0;
            RefreshInfo();
        }
        void RefreshInfo()
        {
            // Child 0 shows the muted state and child 1 the unmuted state.
            MusicOnOff.GetChild(0).gameObject.SetActive(Trunk.SoundMgr.IsMusicMute);
            MusicOnOff.GetChild(1).gameObject.SetActive(!Trunk.SoundMgr.IsMusicMute);
            SoundOnOff.GetChild(0).gameObject.SetActive(Trunk.SoundMgr.IsEffectMute);
            SoundOnOff.GetChild(1).gameObject.SetActive(!Trunk.SoundMgr.IsEffectMute);
        }
        public void OnClickMusic()
        {
            Trunk.SoundMgr.SetMusicMute(!Trunk.SoundMgr.IsMusicMute, true);
            MusicOnOff.GetChild(0).gameObject.SetActive(Trunk.SoundMgr.IsMusicMute);
            MusicOnOff.GetChild(1).gameObject.SetActive(!Trunk.SoundMgr.IsMusicMute);
        }
        public void OnClickSound()
        {
            Trunk.SoundMgr.SetEffectMute(!Trunk.SoundMgr.IsEffectMute);
            SoundOnOff.GetChild(0).gameObject.SetActive(Trunk.SoundMgr.IsEffectMute);
            SoundOnOff.GetChild(1).gameObject.SetActive(!Trunk.SoundMgr.IsEffectMute);
        }
        public void OnClickCancel()
        {
            Time.timeScale = 1;
            Trunk.PanelMgr.Close<UIFightSetting>();
        }
        public void OnClickBackHome()
        {
            Time.timeScale = 1;
            Trunk.PanelMgr.Close<UIFightSetting>();
            // Time scale is restored first so the hall does not run paused.
            Trunk.GameToHall("default", "FailEnd");
        }
        public void OnLogout()
        {
            // Nothing happens until the dialog's confirm callback runs; LoadSceneMode.Single
            // unloads every loaded scene, including this panel's.
            Trunk.PanelMgr.Open<UIAds>(new UIAds.Param("是否注销账号?数据将被清除!", () =>
            {
                Trunk.PanelMgr.Close<UIAds>();
                Trunk.PanelMgr.Close<UIFightSetting>();
                Trunk.PanelMgr.CloseAll();
                Trunk.ClearData();
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Trunk", UnityEngine.SceneManagement.LoadSceneMode.Single);
            }));
        }
        public void OnClickGoNo()
        {
            Time.timeScale = 1;
            Trunk.PanelMgr.Close<UIFightSetting>();
        }
    }
}
