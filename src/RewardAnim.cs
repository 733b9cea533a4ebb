/*
 * Plays reward bursts in which pooled coin or gem sprites start at fixed slots and animate toward
 * the home layer's coin or gem icon, and drives a looping hand pointer. The play methods show the
 * parent node, play the coin sound and restart a coroutine that takes one sprite per slot from the
 * pool. Only the last sprite receives the callback that hides the parent again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;

public class RewardAnim : MonoBehaviour
{

    public Transform[] AnimNodeList_coin;

    public Transform[] AnimNodeList_gem;

    public Transform node_coinParent;

    public Transform node_gemParent;

    public Transform panel;

    public Transform node_hand;

    private Vector3[] animPosList;
    void Start()
    {
        // Snapshots the coin slot positions once, so later moves of the slot nodes do not change
        // where coins start; a coin burst before Start would find this array null.
        animPosList = new Vector3[AnimNodeList_coin.Length];
        for (int i = 0; i < AnimNodeList_coin.Length; i++)
        {
            animPosList[i] = AnimNodeList_coin[i].localPosition;
        }
    }

    public void hideCoin()
    {
        node_coinParent.gameObject.SetActive(false);
    }

    public void showPanel()
    {
        node_coinParent.gameObject.SetActive(true);
    }

    public void hideGem()
    {
        node_gemParent.gameObject.SetActive(false);
    }

    public void showGem()
    {
        node_gemParent.gameObject.SetActive(true);
    }

    Sequence han_seq;
    public void showHandGuide(Vector3 startPos, Vector3 targetPos)
    {
        // Killing earlier tweens first keeps repeated calls from stacking several moves on the
        // pointer.
        node_hand.DOKill();
        node_hand.gameObject.SetActive(true);
        node_hand.localPosition = startPos;
        // Loops forever, jumping back to startPos every 2 seconds, until hideHandGuide kills the
        // tween.
        node_hand.DOLocalMove(targetPos, 2).SetEase(Ease.Linear).SetLoops(-1);
    }

    public void hideHandGuide()
    {
        node_hand.gameObject.SetActive(false);
        node_hand.DOKill();
    }
    public void PlayCoinAnim()
    {
        showPanel();
        AudioSourceManager.Instance.PlayAudio("coin");
        // StopCoroutine with a string stops only coroutines started by that name, which is why the
        // start also uses the string; a new burst replaces one that is still running.
        StopCoroutine("loadAllAnim_coin");
        StartCoroutine("loadAllAnim_coin");
    }

    public void PlayGemAnim()
    {
        showGem();
        AudioSourceManager.Instance.PlayAudio("coin");
        StopCoroutine("loadAllAnim_gem");
        StartCoroutine("loadAllAnim_gem");
    }

    IEnumerator loadAllAnim_coin()
    {
        for (int i = 0; i < animPosList.Length; i++)
        {
            loadAnim_coin(i);
            // Launches one sprite every 0.02 s of scaled time, e.g. ten slots are all launched
            // within about 0.2 s.
            yield return new WaitForSeconds(0.02f);
        }
    }

    IEnumerator loadAllAnim_gem()
    {
        for (int i = 0; i < AnimNodeList_gem.Length; i++)
        {
            loadAnim_gem(i);
            yield return new WaitForSeconds(0.02f);
        }
    }

    void loadAnim_coin(int index)
    {
        var node = ObjectPoolSingleton.Instance.OutPool("AnimCoin", node_coinParent);
        node.transform.SetParent(node_coinParent);
        node.transform.localPosition = animPosList[index];
        node.transform.localScale = Vector3.one;
        // Only the final sprite passes a callback and true, so it is the only one that can hide
        // the parent.
        if (index == animPosList.Length - 1)
        {
            node.GetComponent<AnimCoin>().playAnim(LayerHome.Instance.img_coin.transform.localPosition, delegate
            {
                hideCoin();
            }, true);
        }
        else
        {
            node.GetComponent<AnimCoin>().playAnim(LayerHome.Instance.img_coin.transform.localPosition, null, false);
        }
    }

    void loadAnim_gem(int index)
    {
        var node = ObjectPoolSingleton.Instance.OutPool("AnimGem", node_gemParent);
        node.transform.SetParent(node_gemParent);
        // Gems read positions straight from the slot nodes rather than from a snapshot, copy each
        // slot's rotation and pass the slot index on.
        node.transform.localPosition = AnimNodeList_gem[index].localPosition;
        node.transform.localScale = Vector3.one;
        node.transform.localRotation = AnimNodeList_gem[index].rotation;
        if (index == AnimNodeList_gem.Length - 1)
        {
            node.GetComponent<AnimGem>().playAnim(LayerHome.Instance.img_gem.transform.localPosition, index, delegate
            {
                hideGem();
            }, true);
        }
        else
        {
            node.GetComponent<AnimGem>().playAnim(LayerHome.Instance.img_gem.transform.localPosition, index, null, false);
        }
    }
}
