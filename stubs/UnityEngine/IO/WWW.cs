// Stand-in for Unity's WWW download (real HTTP on a background task, which the first look at isDone waits for, so runs repeat), WWWForm, and AssetBundle (no bundle is served, so none holds assets).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		readonly Task task;
		byte[] data;
		string err;
		AssetBundle bundle;

		public WWW(string url) : this(url, null, (IDictionary)null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, (IDictionary)headers) { }
		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, (IDictionary)headers) { }

		WWW(string url, byte[] postData, IDictionary headers)
		{
			this.url = url;
			task = Task.Run(async () =>
			{
				try
				{
					var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (postData != null) req.Content = new ByteArrayContent(postData);
					if (headers != null)
						foreach (DictionaryEntry h in headers)
							if (!req.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value)) req.Content?.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value);
					using var resp = await client.SendAsync(req);
					data = await resp.Content.ReadAsByteArrayAsync();
					if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
				catch (Exception e) { err = e.Message; }
				done = true;
			});
		}

		/// <summary>
		/// Ignores version and crc and caches nothing, so each call downloads again, unlike Unity.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc = 0) => new WWW(url);

		public string url { get; }
		/// <summary>
		/// Blocks the caller up to ten seconds waiting for the request; Unity's isDone returns at
		/// once.
		/// </summary>
		public bool isDone => task.Wait(10000) && done;
		public string error => done ? err : null;
		public byte[] bytes => done && data != null ? data : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public int bytesDownloaded => bytes.Length;
		public int size => bytes.Length;
		public float progress => done ? 1 : 0;
		public AssetBundle assetBundle => bundle ??= new AssetBundle();
		public void Dispose() { }
	}

	public class WWWForm
	{
		public Hashtable headers => new Hashtable { ["Content-Type"] = "application/x-www-form-urlencoded" };
		public byte[] data => new byte[0];
	}

	public class AssetBundle : Object
	{
		internal AssetBundle() { }
		public Object Load(string name) => null;
		public Object Load(string name, Type type) => null;
		public Object[] LoadAll(Type type) => new Object[0];
	}
}
