// Stands in for the Best HTTP asset's HTTPResponse (namespace BestHTTP): the status, headers and
// body of a response, read in full.
using System.Collections.Generic;
using System.Text;

namespace BestHTTP
{
	public class HTTPResponse
	{
		readonly Dictionary<string, List<string>> _headers;
		string _text;

		internal HTTPResponse(int statusCode, string message, Dictionary<string, List<string>> headers, byte[] data)
		{
			StatusCode = statusCode;
			Message = message ?? string.Empty;
			_headers = headers;
			Data = data ?? new byte[0];
		}

		public int StatusCode { get; private set; }

		/// <summary>The reason phrase of the status line ("OK", "Not Found", ...).</summary>
		public string Message { get; private set; }

		/// <summary>True for a 2xx status, and for 304 Not Modified.</summary>
		public bool IsSuccess { get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; } }

		public byte[] Data { get; private set; }

		/// <summary>The body decoded as UTF-8.</summary>
		public string DataAsText { get { return _text ?? (_text = Encoding.UTF8.GetString(Data)); } }

		/// <summary>Header names are lower case.</summary>
		public Dictionary<string, List<string>> Headers { get { return _headers; } }

		public List<string> GetHeaderValues(string name)
		{
			List<string> values;
			return _headers.TryGetValue(name.ToLowerInvariant(), out values) ? values : null;
		}

		public string GetFirstHeaderValue(string name)
		{
			List<string> values = GetHeaderValues(name);
			return values != null && values.Count > 0 ? values[0] : null;
		}
	}
}
