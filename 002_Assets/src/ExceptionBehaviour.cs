/*
 * Listens to Unity's log stream from Awake until OnDestroy. Each distinct error, exception or
 * assert message is reported once to AssistService, and the app can optionally quit on such a log.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ExceptionBehaviour : MonoBehaviour
{
    public bool IsQuitWhenException = false;
    private string LogPath;

    /// <summary>
    /// Holds the messages already reported, compared by exact text in a linear scan. The stack
    /// trace is not part of the match, so the same message coming from different places is sent
    /// only once.
    /// </summary>
    private IList<string> exceptionList;

	// Use this for initialization
    void Awake()
    {
        exceptionList = new List<string>();
        Application.logMessageReceived += Handler;
    }

    void OnDestroy()
    {
        Application.logMessageReceived -= Handler;
    }

    void Handler(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
        {
            var isExist = false;
            foreach (var existException in exceptionList)
            {
                if (existException == logString)
                {
                    isExist = true;
                    break;
                }
            }

            if (!isExist)
            {
                exceptionList.Add(logString);
                StartCoroutine(AssistService.getInstance().AddException(logString, stackTrace, (isOk)=>{
                    if (isOk)
                    {
                    }
                }));
            }

            // Quit is requested for every error-level log, including repeats that are not reported
            // again.
            if (IsQuitWhenException)
            {
                Application.Quit();
            }
        }
    }

}
