/*
 * Runs a callback after a delay, on a persistent coroutine host created through SingletonMono. The
 * static waitbool is set true by each request and checked again when the wait ends. Setting it
 * false in between skips pending callbacks, unless a new request sets it true first.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// 等待执行方法
/// </summary>
public class WaitToDoSomething : SingletonMono<WaitToDoSomething>
{
    public static bool waitbool;
    /// <summary>
    /// 等待执行方法
    /// </summary>
    /// <param name="time">等待时间</param>
    /// <param name="del">需要执行的方法</param>
    public void WaitForTimeToDo(float time,Action del)
    {
        waitbool = true;
        if(del != null)
        {
            if (waitbool == true)
            {
                StartCoroutine(WaitForTime(time, del));
            }
        }
    }

    private IEnumerator WaitForTime(float time, Action del)
    {
        yield return new WaitForSeconds(time);
        if (del != null)
        {
            if(waitbool == true)
            {
                del();
            }
        }
    }
}
