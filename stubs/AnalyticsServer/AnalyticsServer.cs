// Stand-in for the analytics server that the game's BSA_* scripts report to (another program,
// not available here): an HTTP server on this machine at BSA_Strings.Server (the environment
// variable BSA_SERVER, else the address that names this machine). Users and actions are kept in
// memory while it runs; each request is logged on the console. Requests (form posts, as the game
// sends them):
//   POST /user    a=create + project, platform, model, os, location, version: keeps a new user with
//                 these fields and answers its id (1, 2, ...)
//                 a=update + project, uid, version: keeps the new version of that user
//   POST /action  project, uid, action [, data]: keeps the action with its user
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

public static class AnalyticsServer
{
	static readonly Dictionary<int, NameValueCollection> m_dicUsers = new Dictionary<int, NameValueCollection>();
	static readonly List<NameValueCollection> m_aoActions = new List<NameValueCollection>();

	public static void Main()
	{
		HttpListener oListener = new HttpListener();
		oListener.Prefixes.Add(BSA_Strings.Server + "/");
		oListener.Start();
		Console.WriteLine("Analytics server listening on " + BSA_Strings.Server);
		while (true)
		{
			HttpListenerContext oContext = oListener.GetContext();
			string sBody = new StreamReader(oContext.Request.InputStream).ReadToEnd();
			NameValueCollection oForm = HttpUtility.ParseQueryString(sBody);
			int iStatus = 200;
			string sAnswer = Answer(oContext.Request.HttpMethod + " " + oContext.Request.Url.AbsolutePath, oForm, ref iStatus);
			Console.WriteLine(oContext.Request.HttpMethod + " " + oContext.Request.Url.AbsolutePath + " " + string.Join(" ", oForm.AllKeys.Select(k => k + "=" + oForm[k])) + " -> " + iStatus + " " + sAnswer);
			byte[] abAnswer = Encoding.UTF8.GetBytes(sAnswer);
			oContext.Response.StatusCode = iStatus;
			oContext.Response.OutputStream.Write(abAnswer, 0, abAnswer.Length);
			oContext.Response.Close();
		}
	}

	static string Answer(string sRequest, NameValueCollection oForm, ref int iStatus)
	{
		int iUser;
		int.TryParse(oForm[BSA_Strings.ARGUMENT_UserID], out iUser);
		if (sRequest == "POST /user" && oForm["a"] == "create")
		{
			iUser = m_dicUsers.Count + 1;
			m_dicUsers[iUser] = oForm;
			return iUser.ToString();
		}
		if (sRequest == "POST /user" && oForm["a"] == "update" && m_dicUsers.ContainsKey(iUser))
		{
			m_dicUsers[iUser][BSA_Strings.ARGUMENT_UserGameVersion] = oForm[BSA_Strings.ARGUMENT_UserGameVersion];
			return "user " + iUser + " has version " + oForm[BSA_Strings.ARGUMENT_UserGameVersion];
		}
		if (sRequest == "POST /action" && m_dicUsers.ContainsKey(iUser))
		{
			m_aoActions.Add(oForm);
			return "user " + iUser + " (" + m_dicUsers[iUser][BSA_Strings.ARGUMENT_DevicePlatform] + ", " + m_dicUsers[iUser][BSA_Strings.ARGUMENT_DeviceModel] + ", " + m_dicUsers[iUser][BSA_Strings.ARGUMENT_UserGameVersion] + ") has " + m_aoActions.Count(a => a[BSA_Strings.ARGUMENT_UserID] == oForm[BSA_Strings.ARGUMENT_UserID]) + " actions";
		}
		iStatus = 404;
		return oForm[BSA_Strings.ARGUMENT_UserID] != null && !m_dicUsers.ContainsKey(iUser) ? "unknown user " + iUser : "unknown request";
	}
}
