/*
 * A WebClient whose requests get a timeout in milliseconds, 60000 by default. The timeout is
 * copied onto each request as GetWebRequest creates it, so a change to Timeout affects only later
 * requests.
 */
using System;
using System.Net;
namespace SurfaceTools
{
	public class TimeoutWebClient : WebClient
	{
		private int timeout;
		public TimeoutWebClient ()
		{
			Timeout = 60000;
		}
		public TimeoutWebClient (int timeout)
		{
			Timeout = timeout;
		}
		public int Timeout
		{
			get{return timeout;}
			set{timeout = value;}
		}
		protected override WebRequest GetWebRequest (Uri address)
		{
			WebRequest request = base.GetWebRequest (address);
			if (request != null)
			{
				request.Timeout = Timeout;
				return request;
			}
			return null;
		}
	}
}
