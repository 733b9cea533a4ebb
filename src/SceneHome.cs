/*
 * Scene entry point: it initializes user data on enter, then switches to the home layer.
 */
using UnityEngine;

public class SceneHome : SceneBase
{
	public static string sceneName = "SceneHome";

	public override void OnEnter()
	{
		Singleton<UserDataMgr>.Instance.initUser();
	}

	void Start()
	{
		Debug.Log("SceneHome.Awake()");
        UIMgr.Instance.switchLayer("LayerHome");
	}
}
