/*
 * Settings panel that toggles music and effect mute through SoundMgr and offers logout and privacy
 * entries. Each toggle row has two children: child 0 is active while muted and child 1 while
 * unmuted, and every refresh sets both from the current flag. Logout first asks for confirmation
 * in UIAds. On confirm it closes the panels, clears data through Trunk.ClearData and loads the
 * "Trunk" scene asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Game.Util;
using UnityEngine.SceneManagement;

namespace Game.UI
{
    public class UIHallSetting : UIPanelBase
    {
        public Transform MusicOnOff;
        public Transform SoundOnOff;

        protected override void OnOpen()
        {
            base.OnOpen();
            RefreshInfo();
        }

        private void RefreshInfo()
        {
            MusicOnOff.GetChild(0).gameObject.SetActive(Trunk.SoundMgr.IsMusicMute);
            MusicOnOff.GetChild(1).gameObject.SetActive(!Trunk.SoundMgr.IsMusicMute);

            SoundOnOff.GetChild(0).gameObject.SetActive(Trunk.SoundMgr.IsEffectMute);
            SoundOnOff.GetChild(1).gameObject.SetActive(!Trunk.SoundMgr.IsEffectMute);
        }

        public void OnClickMusic()
        {
            // The flag is flipped first and the icons are then read back from SoundMgr, so they
            // reflect the state SoundMgr holds after the call.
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

        public void OnLogout()
        {
            Trunk.PanelMgr.Open<UIAds>(new UIAds.Param("是否注销账号?数据将被清除!", () =>
            {
                Trunk.PanelMgr.Close<UIAds>();
                Trunk.PanelMgr.Close<UIHallSetting>();
                // CloseAll runs after the two explicit closes and before the data is cleared and
                // the scene is reloaded.
                Trunk.PanelMgr.CloseAll();
                Trunk.ClearData();
                SceneManager.LoadSceneAsync("Trunk");
            }));
        }

        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UIHallSetting>();
        }

        public void OnClickPrivacy()
        {
            Trunk.PanelMgr.Open<UIPrivacy>(new UIPrivacy.Param(() =>
            {

            },false), true);
        }
    }
}
