// Stands in for the game server's request handlers: each request gets its ServerCommon result class, values only from the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using MyServerLibCP4;
using ServerCommon;

namespace GameServer
{
	/// <summary>
	/// Builds the body of a reply: the ServerCommon result class of the request (found by name),
	/// its members set from the request's JSON where both have a member of that name, the rest
	/// left at the class's own defaults.
	/// </summary>
	public static class ResultBuilder
	{
		static readonly Dictionary<string, List<Type>> typesByName = LoadServerCommonTypes();
		static readonly JsonSerializer serializer = JsonSerializer.CreateDefault();

		static Dictionary<string, List<Type>> LoadServerCommonTypes()
		{
			Type[] types;
			try
			{
				types = typeof(PacketType).Assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types;
			}

			Dictionary<string, List<Type>> byName = new Dictionary<string, List<Type>>();
			foreach (Type type in types)
			{
				if (type == null || !type.IsClass || type.IsAbstract || type.IsNested || type.IsGenericTypeDefinition)
					continue;
				if (type.Namespace == null || (type.Namespace != "ServerCommon" && !type.Namespace.StartsWith("ServerCommon.")))
					continue;

				List<Type> list;
				if (!byName.TryGetValue(type.Name, out list))
				{
					list = new List<Type>();
					byName.Add(type.Name, list);
				}
				list.Add(type);
			}
			return byName;
		}

		/// <summary>
		/// The reply's packet type: the request's plus one.
		/// </summary>
		public static PacketType ReplyType(PacketType requestType)
		{
			return requestType + 1;
		}

		/// <summary>
		/// The result class of a request type: the class named as the reply's PacketType, else the
		/// request's name with Request turned into Result (XxxRequestParameter -> XxxResultParameter);
		/// among classes of the same name, the one in the request class's namespace. Null when
		/// ServerCommon has none (the reply then carries an empty object).
		/// </summary>
		public static Type FindResultClass(PacketType requestType)
		{
			string requestName = requestType.ToString();
			string requestNamespace = null;
			Type requestClass = Pick(requestName, null);
			if (requestClass != null)
				requestNamespace = requestClass.Namespace;

			List<string> names = new List<string>();
			PacketType replyType = ReplyType(requestType);
			if (Enum.IsDefined(typeof(PacketType), replyType))
				names.Add(replyType.ToString());
			int at = requestName.LastIndexOf("Request", StringComparison.Ordinal);
			if (at >= 0)
				names.Add(requestName.Substring(0, at) + "Result" + requestName.Substring(at + "Request".Length));

			foreach (string name in names)
			{
				Type found = Pick(name, requestNamespace);
				if (found != null)
					return found;
			}
			return null;
		}

		static Type Pick(string name, string preferredNamespace)
		{
			List<Type> list;
			if (!typesByName.TryGetValue(name, out list))
				return null;
			foreach (Type type in list)
			{
				if (type.Namespace == preferredNamespace)
					return type;
			}
			foreach (Type type in list)
			{
				if (type.Namespace == "ServerCommon")
					return type;
			}
			return list[0];
		}

		/// <summary>
		/// The reply's JSON for a request of this type whose body is requestJson.
		/// </summary>
		public static string Build(PacketType requestType, string requestJson)
		{
			return Build(requestType, requestJson, null);
		}

		/// <summary>
		/// As Build, and with the global key given, what only the server knows about itself: the
		/// login reply's mainTime (the server's clock) encrypted with the global key, as Title
		/// decrypts it.
		/// </summary>
		public static string Build(PacketType requestType, string requestJson, Cryption global)
		{
			return Build(requestType, requestJson, global, null, null);
		}

		/// <summary>
		/// As Build, and the members of repliesFolder's file for this request type
		/// (&lt;PacketType&gt;.json), when there is one, laid over the reply (the file whole when
		/// ServerCommon has no result class for the request); then the CDN, chat and room stand-ins
		/// beside the server named where the reply names such a server (ServerAddresses.Fill).
		/// </summary>
		public static string Build(PacketType requestType, string requestJson, Cryption global, string repliesFolder, ServerAddresses addresses)
		{
			string replyFile = string.IsNullOrEmpty(repliesFolder) ? null : Path.Combine(repliesFolder, requestType + ".json");
			if (replyFile != null && !File.Exists(replyFile))
				replyFile = null;
			Type resultClass = FindResultClass(requestType);
			if (resultClass == null || resultClass.GetConstructor(Type.EmptyTypes) == null)
				return replyFile != null ? File.ReadAllText(replyFile) : "{}";

			object result = Activator.CreateInstance(resultClass);
			JObject request = ParseObject(requestJson);
			if (request != null)
				CopySharedMembers(request, result);
			DRATADEXHive_LogInResultParameter login = result as DRATADEXHive_LogInResultParameter;
			if (login != null && global != null)
				login.mainTime = global.Encrypt(DateTime.Now.ToString());
			if (replyFile != null)
				JsonConvert.PopulateObject(File.ReadAllText(replyFile), result, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
			if (addresses != null)
				addresses.Fill(result);
			return JsonConvert.SerializeObject(result);
		}

		static JObject ParseObject(string json)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				return JToken.Parse(json) as JObject;
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>
		/// Sets every member of result whose JSON name the request also has, when the request's
		/// value converts to the member's type; other members keep their defaults.
		/// </summary>
		static void CopySharedMembers(JObject request, object result)
		{
			JsonObjectContract contract = serializer.ContractResolver.ResolveContract(result.GetType()) as JsonObjectContract;
			if (contract == null)
				return;

			foreach (JsonProperty property in contract.Properties)
			{
				if (property.Ignored || !property.Writable || property.ValueProvider == null)
					continue;
				JToken value;
				if (!request.TryGetValue(property.PropertyName, StringComparison.Ordinal, out value))
					continue;
				try
				{
					property.ValueProvider.SetValue(result, value.ToObject(property.PropertyType, serializer));
				}
				catch (Exception e)
				{
					if (e is JsonException || e is ArgumentException || e is FormatException || e is InvalidCastException || e is OverflowException)
						continue;
					throw;
				}
			}
		}
	}
}
