// Stand-in for the Facebook SDK's result interfaces, delegates and HttpMethod (Facebook is absent).
namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	/// <summary>
	/// Only GET and DELETE here; the SDK's HttpMethod also has POST.
	/// </summary>
	public enum HttpMethod
	{
		GET,
		DELETE
	}

	public interface IResult
	{
		string Error { get; }

		bool Cancelled { get; }

		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
	}

	public interface IAppInviteResult : IResult
	{
	}

	internal sealed class Result : ILoginResult, IGraphResult, IAppRequestResult, IAppInviteResult
	{
		internal Result(string error, bool cancelled, string rawResult)
		{
			Error = error;
			Cancelled = cancelled;
			RawResult = rawResult;
		}

		public string Error { get; private set; }

		public bool Cancelled { get; private set; }

		public string RawResult { get; private set; }
	}
}
