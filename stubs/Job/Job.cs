// prime31 Job replacement: a coroutine with start/kill, a completion event and child jobs run after its body.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Jobs run as coroutines on the game's JobManager (JobManager.instance, found by name since the game's
// code is another assembly), as the original does; so they stop with it when a scene load destroys it.
// Without a JobManager type a hidden runner object of the same kind is used.
public class Job
{
    public event Action<bool> jobComplete;

    bool isRunning, wasKilled;
    readonly IEnumerator coroutine;
    Queue<Job> childJobs;

    public Job(IEnumerator coroutine) : this(coroutine, true) { }

    public Job(IEnumerator coroutine, bool shouldStart)
    {
        this.coroutine = coroutine;
        if (shouldStart) start();
    }

    public static Job Make(IEnumerator coroutine) { return new Job(coroutine); }

    public Job createAndAddChildJob(IEnumerator coroutine)
    {
        Job child = new Job(coroutine, false);
        addChildJob(child);
        return child;
    }

    public void addChildJob(Job childJob)
    {
        if (childJobs == null) childJobs = new Queue<Job>();
        childJobs.Enqueue(childJob);
    }

    // Make(coroutine) has already started the job; starting a running job again does nothing.
    public void start()
    {
        if (isRunning) return;
        isRunning = true;
        JobRunner.Host.StartCoroutine(Work());
    }

    // The job stops at its next step and then raises jobComplete(true).
    public void kill()
    {
        wasKilled = true;
        isRunning = false;
    }

    IEnumerator StartAsChild()
    {
        isRunning = true;
        yield return JobRunner.Host.StartCoroutine(Work());
    }

    IEnumerator Work()
    {
        yield return null;
        while (isRunning)
        {
            if (coroutine.MoveNext()) yield return coroutine.Current;
            else
            {
                if (childJobs != null) yield return JobRunner.Host.StartCoroutine(RunChildJobs());
                isRunning = false;
            }
        }
        if (jobComplete != null) jobComplete(wasKilled);
    }

    IEnumerator RunChildJobs()
    {
        while (childJobs.Count > 0 && isRunning)
            yield return JobRunner.Host.StartCoroutine(childJobs.Dequeue().StartAsChild());
    }
}

internal class JobRunner : MonoBehaviour
{
    static PropertyInfo gameManager;
    static JobRunner fallback;

    internal static MonoBehaviour Host
    {
        get
        {
            if (gameManager == null)
            {
                Type type = Engine.FindType("JobManager");
                if (type != null && typeof(MonoBehaviour).IsAssignableFrom(type))
                    gameManager = type.GetProperty("instance", BindingFlags.Public | BindingFlags.Static);
            }
            if (gameManager != null) return (MonoBehaviour)gameManager.GetValue(null, null);
            if (fallback == null)
            {
                GameObject go = new GameObject("JobRunner");
                fallback = go.AddComponent<JobRunner>();
            }
            return fallback;
        }
    }
}
