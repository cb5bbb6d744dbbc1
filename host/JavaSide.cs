/*
 * Acts as the Java side of the SDK: Run builds one init, one pay and one query listener whose
 * actions print each field they receive. It then calls one callback chosen by the first argument.
 * Success callbacks get an AndroidJavaObject wrapping one of the nested managed objects, which
 * have Java-style getters; failure callbacks get the joined message text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.brirevio.sdk;
using UnityEngine;

/// <summary>
/// Plays the Java SDK's side of com.brirevio.sdk: builds the Java objects it would hand over
/// (wrapped in AndroidJavaObject), calls the listeners' callbacks by name as the Java side does,
/// and prints what the listeners' actions receive.
///   sdk init USERID USERNAME TOKEN        sdk initfail MESSAGE
///   sdk pay PRODUCTID CPORDERID NAME EXT  sdk payfail MESSAGE
///   sdk query [ITEMTYPE,CPORDERID,PRODUCTID,EXT ...]   sdk queryfail MESSAGE
/// </summary>
public static class JavaSide
{
	public static void Run(List<string> args)
	{
		// With no arguments the command is empty and falls to the default case.
		string cmd = args.Count > 0 ? args[0] : "";
		// Failure messages may hold spaces: "payfail card declined" passes "card declined".
		string rest = string.Join(" ", args.Skip(1));
		var init = new IInitListener(
			u => Console.WriteLine("onInitializedAction: userId=" + u.userId + " userName=" + u.userName + " userToken=" + u.userToken),
			m => Console.WriteLine("onInitializeFailedAction: " + m));
		var pay = new IPayListener(
			p => Console.WriteLine("onPaidAction: productId=" + p.productId + " cpOrderId=" + p.cpOrderId + " productName=" + p.productName + " extension=" + p.extension),
			m => Console.WriteLine("onPayFailedAction: " + m));
		var query = new IQueryListener(
			list => Console.WriteLine("onSuccessAction: " + list.Count + " purchase(s)" + string.Concat(list.Select(p =>
				"\n  itemType=" + p.itemType + " cpOrderId=" + p.cpOrderId + " productId=" + p.productId + " extension=" + p.extension))),
			m => Console.WriteLine("onFailureAction: " + m));
		switch (cmd)
		{
			// At turns a missing argument into an empty string, so "sdk init 7" gives userId "7"
			// with an empty name and token.
			case "init": init.onInitialized(new AndroidJavaObject(new JUserInfo(At(args, 1), At(args, 2), At(args, 3)))); break;
			case "initfail": init.onInitializeFailed(rest); break;
			case "pay": pay.onPaid(new AndroidJavaObject(new JPayResult(At(args, 1), At(args, 2), At(args, 3), At(args, 4)))); break;
			case "payfail": pay.onPayFailed(rest); break;
			// A query with no purchase arguments still succeeds, with an empty list and a count of
			// 0.
			case "query":
			{
				var infos = new JList();
				foreach (string s in args.Skip(1))
				{
					// Each argument is one purchase, comma-separated in the order
					// itemType,cpOrderId,productId,extension. "inapp,42" leaves productId and
					// extension empty through Part.
					string[] p = s.Split(',');
					infos.items.Add(new JPurchaseInfo(Part(p, 0), Part(p, 1), Part(p, 2), Part(p, 3)));
				}
				query.onSuccess(new AndroidJavaObject(new JInventory { infos = infos }));
				break;
			}
			case "queryfail": query.onFailure(rest); break;
			// Game.Run catches this and prints "error: " and the message, so the message works as
			// the usage line.
			default: throw new ArgumentException("sdk init|initfail|pay|payfail|query|queryfail ...");
		}
	}

	static string At(List<string> args, int i) { return i < args.Count ? args[i] : ""; }
	static string Part(string[] p, int i) { return i < p.Length ? p[i] : ""; }

	// The Java classes of the SDK, as the managed objects AndroidJavaObject wraps.
	class JUserInfo
	{
		readonly string id, name, token;
		public JUserInfo(string id, string name, string token) { this.id = id; this.name = name; this.token = token; }
		public string getUserId() { return id; }
		public string getUserName() { return name; }
		public string getUserToken() { return token; }
	}

	class JPayResult
	{
		readonly string productId, cpOrderId, productName, extension;
		public JPayResult(string productId, string cpOrderId, string productName, string extension) { this.productId = productId; this.cpOrderId = cpOrderId; this.productName = productName; this.extension = extension; }
		public string getProductId() { return productId; }
		public string getCpOrderId() { return cpOrderId; }
		public string getProductName() { return productName; }
		public string getExtension() { return extension; }
	}

	class JPurchaseInfo
	{
		readonly string itemType, cpOrderId, productId, extension;
		public JPurchaseInfo(string itemType, string cpOrderId, string productId, string extension) { this.itemType = itemType; this.cpOrderId = cpOrderId; this.productId = productId; this.extension = extension; }
		public string getItemType() { return itemType; }
		public string getCpOrderId() { return cpOrderId; }
		public string getProductId() { return productId; }
		public string getExtension() { return extension; }
	}

	class JList
	{
		/// <summary>
		/// size and get have the shape of a Java List, so callers walk it by index.
		/// </summary>
		public readonly List<object> items = new List<object>();
		public int size() { return items.Count; }
		public object get(int i) { return items[i]; }
	}

	class JInventory
	{
		/// <summary>
		/// Set by the object initializer in the query case before the inventory is wrapped.
		/// </summary>
		public JList infos;
		public JList getPurchaseInfos() { return infos; }
	}
}
