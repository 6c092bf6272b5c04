// Stand-in for the engine's WWW, only the members this project calls: a real HTTP(S) or file request.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Starts the request on creation; a coroutine that yields it waits until it is done.</summary>
	public class WWW : YieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> request;

		public WWW(string url)
		{
			this.url = url;
			request = url.StartsWith("file://") ? Task.Run(() => File.ReadAllBytes(new Uri(url).LocalPath)) : Fetch(url);
		}

		static async Task<byte[]> Fetch(string url)
		{
			using (HttpResponseMessage response = await client.GetAsync(url))
			{
				if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				return await response.Content.ReadAsByteArrayAsync();
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return request.IsCompleted; } }
		public string error
		{
			get
			{
				if (!request.IsCompleted || !request.IsFaulted) return null;
				Exception e = request.Exception.GetBaseException();
				return e.Message;
			}
		}
		public byte[] bytes { get { return request.IsCompleted && !request.IsFaulted ? request.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		internal override bool keepWaiting { get { return !isDone; } }
	}
}
