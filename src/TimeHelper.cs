/*
 * A coroutine helper: run through StartCoroutine, it waits time seconds, then calls action if it
 * is not null.
 */
using System;
using System.Collections;
using UnityEngine;

// 计时工具
public static class TimeHelper
{
    //等待 time 秒后执行 action
    public static IEnumerator WaitForSecondsActionStop(float time, Action action)
    {
        yield return new WaitForSeconds(time);
        if (action != null) action();
    }
}
