namespace Com.Google.Android.Gms.Common.Api {
/// Provides access to the result of an operation.
///
/// <p> Objects implementing the {@code Result} interface contain details about
///     the result of a high level operation, such as individual API method calls.
///     Result objects get delivered through the
///     {@link PendingResult#setResultCallback(ResultCallback)} method, which
///     instead accepts an implementation of {@code ResultCallback} and invokes
///     the callback when the corresponding {@code Result} is available. </p>
///
/// <p> For details about the data provided by specific {@code Result} types,
///     refer to the API methods that use them. </p>
public interface Result {
/// Returns the status of this result.
Status getStatus();
}

/// <summary>
/// The constraint ties each callback to one Result type, so onResult gets that type directly, with
/// no cast. getStatus is available on it through Result.
/// </summary>
public interface ResultCallback<R> where R: Result {
/// Called when the {@link Result} is ready.
void onResult(R arg_Result_1);
}
} // package Com.Google.Android.Gms.Common.Api
