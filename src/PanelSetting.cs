/*
 * Settings panel. The three toggle icons show sprite 0 for on and sprite 1 for off, and each click
 * re-reads AudioSourceManager's state after flipping it, so the icon matches the manager. In
 * Develop mode it also shows tools that set curMaxTowerLv or playerLv. These tools write the value
 * both to the user data and to PlayerPrefs, but only when the typed value is a whole number from 1
 * to 60.
 */
using UnityEngine;
using UnityEngine.UI;


public class PanelSetting : PanelBase
{
    [Header("资源")]
    public Sprite[] list_sp_btn;

    [Space]
	[Header("显示")]
    public Image img_music;
    public Image img_audio;
    public Image img_shock;

    [Space]
    [Header("测试工具")]
    public Transform node_develop;
    public InputField input_text_tower;
    public InputField input_text_wave;

    private void Start()
    {
        if (GlobalConst.gameMode == GameMode.Develop)
        {
            node_develop.gameObject.SetActive(true);
        }
        else
        {
            node_develop.gameObject.SetActive(false);
        }

        img_music.overrideSprite = list_sp_btn[AudioSourceManager.Instance._music ? 0 : 1];
        img_audio.overrideSprite = list_sp_btn[AudioSourceManager.Instance._audio ? 0 : 1];
        img_shock.overrideSprite = list_sp_btn[AudioSourceManager.Instance._shock ? 0 : 1];
    }

    public void onMusicClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
		AudioSourceManager.Instance.onMusicStateChange();
        // The sprite is read after the state change, so the icon shows the new state.
        img_music.overrideSprite = list_sp_btn[AudioSourceManager.Instance._music ? 0 : 1];
    }
    public void onAudioClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        AudioSourceManager.Instance.onAudioStateChange();
        img_audio.overrideSprite = list_sp_btn[AudioSourceManager.Instance._audio ? 0 : 1];
    }
    public void onShockClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        AudioSourceManager.Instance.onShockStateChange();
        img_shock.overrideSprite = list_sp_btn[AudioSourceManager.Instance._shock ? 0 : 1];
    }

    public void onCloseClick()
    {
        close();
    }

    public void OnClick_Tower()
	{
		string str = input_text_tower.text;
		// Tools.IsNumber screens the text before int.Parse. Input such as "abc" or "75" gets the
		// same tip, and no value is written.
		if (Tools.IsNumber(str))
		{
			int num = int.Parse(str);
			if (num >= 1 && num <= 60)
			{
				Singleton<UserDataMgr>.Instance.curMaxTowerLv = num;
				// The new value is also written to PlayerPrefs so it survives a restart.
				PlayerPrefs.SetInt("curMaxTowerLv", num);
			}
			else
			{
				UIMgr.Instance.showTip("请输入1-60的正整数");
			}
		}
		else
		{
			UIMgr.Instance.showTip("请输入1-60的正整数");
		}
	}

	public void OnClick_wave()
	{
		string str = input_text_wave.text;
		if (Tools.IsNumber(str))
		{
			int num = int.Parse(str);
			if (num >= 1 && num <= 60)
			{
				// This is the wave button, yet it writes playerLv.
				Singleton<UserDataMgr>.Instance.playerLv = num;
				PlayerPrefs.SetInt("playerLv", num);
			}
			else
			{
				UIMgr.Instance.showTip("请输入1-60的正整数");
			}
		}
		else
		{
			UIMgr.Instance.showTip("请输入1-60的正整数");
		}
	}
}
