// Stand-in for Unity's WWW: a GET of an http(s): URL over HttpClient (through Engine.HttpProxy when set) or a read of a file: URL.
//
// The request runs as a Task from the constructor. `yield return www` waits for it: keepWaiting (and
// any result read before it is done) blocks until the task ends, so a coroutine always goes on in
// the frame after the yield, whatever the network's speed (requests time out after 30 s).
// A file: URL naming a folder gives empty bytes and that folder as its assetBundle; otherwise
// assetBundle is the zip archive in the bytes (see Resources.cs), or null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();

		readonly string url;
		readonly Task<byte[]> task;
		Texture2D mTexture;
		AssetBundle mBundle;

		public WWW(string url)
		{
			this.url = url;
			string proxy = Engine.HttpProxy;
			task = Task.Run(() => Fetch(url, proxy));
		}

		static async Task<byte[]> Fetch(string url, string proxy)
		{
			var uri = new Uri(url);
			if (uri.IsFile)
				return Directory.Exists(uri.LocalPath) ? new byte[0] : File.ReadAllBytes(uri.LocalPath);
			using (HttpResponseMessage response = await Client(proxy).GetAsync(uri))
			{
				if (!response.IsSuccessStatusCode)
					throw new Exception((int)response.StatusCode + " " + response.ReasonPhrase);
				return await response.Content.ReadAsByteArrayAsync();
			}
		}

		/// <summary>One client per proxy (none: the default handler).</summary>
		static HttpClient Client(string proxy)
		{
			lock (clients)
			{
				if (!clients.TryGetValue(proxy ?? "", out HttpClient client))
				{
					var handler = new HttpClientHandler();
					if (proxy != null)
					{
						handler.Proxy = new WebProxy(proxy);
						handler.UseProxy = true;
					}
					clients[proxy ?? ""] = client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
				}
				return client;
			}
		}

		void Wait()
		{
			((IAsyncResult)task).AsyncWaitHandle.WaitOne();
		}

		public override bool keepWaiting
		{
			get
			{
				Wait();
				return false;
			}
		}

		/// <summary>Null on success, else the failure's message.</summary>
		public string error
		{
			get
			{
				Wait();
				return task.IsFaulted ? task.Exception.GetBaseException().Message : null;
			}
		}

		public byte[] bytes
		{
			get
			{
				Wait();
				return task.IsFaulted ? new byte[0] : task.Result;
			}
		}

		public string text => TextAsset.Decode(bytes);

		/// <summary>A Texture2D of the downloaded PNG, or null when the bytes are no PNG.</summary>
		public Texture2D texture
		{
			get
			{
				if (mTexture == null)
				{
					var t = new Texture2D(2, 2);
					if (t.LoadImage(bytes))
						mTexture = t;
				}
				return mTexture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (mBundle == null && error == null)
				{
					var uri = new Uri(url);
					mBundle = uri.IsFile && Directory.Exists(uri.LocalPath) ? new AssetBundle(uri.LocalPath) : AssetBundle.FromZip(bytes);
				}
				return mBundle;
			}
		}

		public void Dispose()
		{
			mTexture = null;
			mBundle = null;
		}

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

		public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
	}
}
