// Stand-in for the game's online scoreboard (it can't be had here): a small HTTP server on 127.0.0.1,
// written from how the game calls it. It keeps, per game and per player (mark), the best score sent and
// the latest name and email, in memory while it runs.
//   score.jsp?partner_id=&game_id=&score=&name=&mark=&email=   keeps a score
//   GetDC?game_id=&page=P   page P (30 a page, best first) as XML, the root carrying count="pages"
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;

public static class Scoreboard
{
	public const int PageSize = 30;

	class Player
	{
		public string name, email, mark;
		public int score;
	}

	static readonly Dictionary<string, List<Player>> games = new Dictionary<string, List<Player>>();

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
		Start(port);
		Console.WriteLine("scoreboard on http://127.0.0.1:" + port + "/sc/");
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Starts serving on 127.0.0.1:port with no scores kept; Stop the listener to end it.</summary>
	public static HttpListener Start(int port)
	{
		lock (games) games.Clear();
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); } catch (Exception) { return; }
				int status = 200;
				string body;
				lock (games)
				{
					try { body = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString); }
					catch (Exception e) when (e is FormatException || e is ArgumentException) { status = 400; body = e.Message; }
				}
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				context.Response.StatusCode = status;
				context.Response.ContentType = status == 200 && body.StartsWith("<") ? "text/xml; charset=utf-8" : "text/plain; charset=utf-8";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	static string Answer(string path, System.Collections.Specialized.NameValueCollection q)
	{
		string game = q["game_id"] ?? throw new ArgumentException("game_id is missing");
		if (!games.TryGetValue(game, out List<Player> players)) games[game] = players = new List<Player>();
		if (path.EndsWith("/score.jsp"))
		{
			string mark = q["mark"];
			if (string.IsNullOrEmpty(mark)) throw new ArgumentException("mark is missing");
			int score = int.Parse(q["score"] ?? "");
			Player p = players.FirstOrDefault(x => x.mark == mark);
			if (p == null) players.Add(p = new Player { mark = mark, score = score });
			p.score = Math.Max(p.score, score);
			p.name = q["name"] ?? "";
			p.email = q["email"] ?? "";
			return "1";
		}
		if (path.EndsWith("/GetDC"))
		{
			int page = int.Parse(q["page"] ?? "1");
			var ranked = players.OrderByDescending(x => x.score).ToList();
			var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><players count=\"" + (ranked.Count + PageSize - 1) / PageSize + "\">");
			for (int i = (page - 1) * PageSize; i >= 0 && i < ranked.Count && i < page * PageSize; i++)
				xml.Append("<player><id>" + (players.IndexOf(ranked[i]) + 1) + "</id><name>" + SecurityElement.Escape(ranked[i].name)
					+ "</name><score>" + ranked[i].score + "</score><email>" + SecurityElement.Escape(ranked[i].email) + "</email><mark>"
					+ SecurityElement.Escape(ranked[i].mark) + "</mark><pos>" + (i + 1) + "</pos></player>");
			return xml.Append("</players>").ToString();
		}
		throw new ArgumentException("unknown request " + path);
	}
}
