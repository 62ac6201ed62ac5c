using System.Text;
using System.Web;

namespace Salamander.Common
{
	/// <summary>
	/// Helpers that describe where a call came from
	/// </summary>
	public static class Tracing
	{
		/// <summary>
		/// Appends the HTTP method and URL of the context's request, and its headers when asked;
		/// appends nothing without a context
		/// </summary>
		/// <param name="sb"></param>
		/// <param name="context"></param>
		/// <param name="includeHeaders"></param>
		public static void AppendHttpContextInformation(StringBuilder sb, HttpContext context, bool includeHeaders)
		{
			if (context == null)
			{
				return;
			}
			HttpRequest request = context.Request;
			sb.Append("Request '");
			sb.Append(request.HttpMethod);
			sb.Append(" ");
			sb.Append(request.Url);
			sb.AppendLine("'; ");
			if (includeHeaders)
			{
				foreach (string name in request.Headers.AllKeys)
				{
					sb.Append("Header '");
					sb.Append(name);
					sb.Append(": ");
					sb.Append(request.Headers[name]);
					sb.AppendLine("'; ");
				}
			}
		}
	}
}
