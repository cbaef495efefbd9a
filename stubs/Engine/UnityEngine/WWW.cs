// Stand-in for Unity's engine (UnityEngine): WWW, real HTTP through one shared HttpClient (the machine's proxy settings apply).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient sClient = new HttpClient();
		internal static int sPending;
		readonly CancellationTokenSource mCancel = new CancellationTokenSource();
		volatile bool mDone;
		string mError;
		byte[] mBytes = new byte[0];
		public readonly string url;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Interlocked.Increment(ref sPending);
			Task.Run(() => Send(postData, headers));
		}

		async Task Send(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var h in headers)
						if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (var response = await sClient.SendAsync(request, mCancel.Token))
				{
					mBytes = await response.Content.ReadAsByteArrayAsync(mCancel.Token);
					if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { mError = e is OperationCanceledException ? "Request aborted" : e.Message; }
			finally
			{
				mDone = true;
				Interlocked.Decrement(ref sPending);
			}
		}

		public bool isDone { get { return mDone; } }
		public string error { get { return mDone ? mError : null; } }
		public byte[] bytes { get { return mDone ? mBytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(1, 1);
				t.LoadImage(bytes);
				return t;
			}
		}
		public void Dispose() { mCancel.Cancel(); }
	}
}
