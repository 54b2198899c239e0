/*
 * Bridges a Google Play services Task to a .NET Task: an instance is registered as listener and
 * GetResultAsync awaits the outcome. OnComplete routes to the cancel, success or failure handler,
 * each completing the shared TaskCompletionSource.
 */
using System;
using System.Threading.Tasks;
using Android.Gms.Tasks;
using Java.Lang;
using Exception = Java.Lang.Exception;
using Object = Java.Lang.Object;

namespace DalveTra.MeteoStation.Mobile.Droid.Models;

internal class TaskListener : Java.Lang.Object, IOnCanceledListener, IOnCompleteListener, IOnFailureListener, IOnSuccessListener {
    /// <summary>
    /// A TaskCompletionSource can be completed only once, so each listener instance serves one
    /// Task.
    /// </summary>
    private TaskCompletionSource<Object> mTaskCompletionSource = new TaskCompletionSource<Object>();
    public void OnCanceled() {
        mTaskCompletionSource.SetCanceled();
    }

    public void OnComplete(Android.Gms.Tasks.Task task) {
        if (task.IsCanceled) {
            OnCanceled();
        }
        else if (task.IsSuccessful) {
            OnSuccess(task.Result);
        }
        else {
            OnFailure(task.Exception);
        }
    }

    public void OnFailure(Exception e) {
        mTaskCompletionSource.SetException(e);
    }

    public void OnSuccess(Object result) {
        mTaskCompletionSource.SetResult(result);
    }

    public Task<Object> GetResultAsync() {
        return mTaskCompletionSource.Task;
    }
}
