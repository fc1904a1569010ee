/*
 * Makes a UnityWebRequestAsyncOperation awaitable. ConfigureAwait registers a progress notifier
 * with ProgressUpdater and returns an awaiter whose OnCompleted hooks the operation's completed
 * event, so the code after await runs once the request finishes. The awaiter's GetAwaiter returns
 * itself, which is what lets an await expression take it.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;

public class UnityWebRequestAsyncOperationAwaiter : INotifyCompletion
{
    private UnityWebRequestAsyncOperation _asyncOperation;

    public bool IsCompleted
    {
        // If the request has already finished, await continues at once without subscribing.
        get { return _asyncOperation.isDone; }
    }

    public UnityWebRequestAsyncOperationAwaiter(UnityWebRequestAsyncOperation asyncOperation)
    {
        _asyncOperation = asyncOperation;
    }

    /// <summary>
    /// Left empty because callers read results from the request object after the await.
    /// </summary>
    public void GetResult()
    {
    }

    public void OnCompleted(Action continuation)
    {
        // The continuation runs inside Unity's completed callback.
        _asyncOperation.completed += _ => continuation();
    }


    public UnityWebRequestAsyncOperationAwaiter GetAwaiter()
    {
        return this;
    }
}

public static class UnityWebRequestAsyncOperationExtension
{
    public static UnityWebRequestAsyncOperationAwaiter ConfigureAwait(
        this UnityWebRequestAsyncOperation asyncOperation,
        IProgress<float> progress)
    {
        var progressNotifier = new WebRequestProgressNotifier(asyncOperation, progress);
        ProgressUpdater.Instance.AddItem(progressNotifier);

        return new UnityWebRequestAsyncOperationAwaiter(asyncOperation);
    }
}

public class WebRequestProgressNotifier
{
    private UnityWebRequestAsyncOperation _asyncOp;
    private IProgress<float> _progress;

    public WebRequestProgressNotifier(UnityWebRequestAsyncOperation asyncOp, IProgress<float> progress)
    {
        _asyncOp = asyncOp;
        _progress = progress;
    }

    public bool NotifyProgress()
    {
        _progress.Report(_asyncOp.progress);

        // Reports the current progress and returns true once the operation is done.
        return _asyncOp.isDone;
    }
}
