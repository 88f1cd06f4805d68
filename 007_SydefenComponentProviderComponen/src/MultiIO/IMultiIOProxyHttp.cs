/*
 * HTTP proxy contract that adds to IProxyIP's Open and Close a request-to-response call, two user
 * name and password pairs, and a proxy Uri.
 */
using System;
using Sydefen.Utils;
using Sydefen.ComponentProvider.Components.MultiIO;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public interface IMultiIOProxyHttp : IProxyIP
	{
		HttpResponse Request(HttpRequest request);
		string UserName { get; set; }
		string Password { get; set; }
		string Login { get; set; }
		string LoginPwd { get; set; }
		Uri ProxyUri { get; set; }
	}
}
