using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using Random = System.Random;

/// <summary>
/// Asks for the stored scores of a range of levels for one user. The arguments go out positionally
/// in the order user, first level, last level.
/// </summary>
public class GetRangeLevelsProgressRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int UserId;
        public int LevelFrom;
        public int LevelTo;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.GetRangeLevelsProgress; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				// The server reads parameters by position, so the order of these arguments must
				// match the remote method and not the field order.
				return XmlRpcHandler.GenerateMethod("GetRangeLevelsProgress",
					UserId, LevelFrom, LevelTo);
			}
	    }

        #endregion
}

/// <summary>
/// Asks for the skills stored for one user.
/// </summary>
public class GetSkillsRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int UserId;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.GetSkills; }
	    }

	    public string XmlRequest
		{
		    get
			{
				return XmlRpcHandler.GenerateMethod("GetSkills",
					UserId);
			}
	    }
		#endregion
}

/// <summary>
/// Looks up a user by a Facebook identifier.
/// </summary>
public class GetUserIdFBRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public string FacebookUserId;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.GetUserIdFB; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				return XmlRpcHandler.GenerateMethod("GetUserIdFB",
					FacebookUserId);
			}
	    }

        #endregion
}

/// <summary>
/// Looks up a user by a Game Center identifier.
/// </summary>
public class GetUserIdGCRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public string GameCenterUserId;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.GetUserIdGC; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				return XmlRpcHandler.GenerateMethod("GetUserIdGC",
					GameCenterUserId);
			}
	    }

        #endregion
}

/// <summary>
/// Looks up a user by a Google Play identifier.
/// </summary>
public class GetUserIdGPRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public string GooglePlayUserId;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.GetUserIdGP; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				return XmlRpcHandler.GenerateMethod("GetUserIdGP",
					GooglePlayUserId);
			}
	    }

        #endregion
}

/// <summary>
/// Looks up a user by an identifier of the IG kind.
/// </summary>
public class GetUserIdIGRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest
        public string InternalUserId;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.GetUserIdIG; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				return XmlRpcHandler.GenerateMethod("GetUserIdIG",
					InternalUserId);
			}
	    }

        #endregion
}

/// <summary>
/// Asks the server to move data from one user id to another. Parameters go out in the order source,
/// target.
/// </summary>
public class MigrationRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int FromId;
        public int ToId;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.Migration; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				return XmlRpcHandler.GenerateMethod("Migration",
					FromId, ToId);
			}
	    }

        #endregion
}

/// <summary>
/// Sends one gift from one user to another.
/// </summary>
public class SendGiftRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int SenderId;
        public int ReceiverId;
        public Gift.GiftType Gift;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.SendGift; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				// The gift type goes out as the underlying integer of the enum. Renumbering
				// Gift.GiftType therefore changes what the server receives.
				return XmlRpcHandler.GenerateMethod("SendGift",
					SenderId, ReceiverId, (int)Gift);
			}
	    }

        #endregion
}

/// <summary>
/// Sends the same gift type to several receivers in one call.
/// </summary>
public class SendGiftsRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int SenderId;
        public IEnumerable<object> ReceiverIds;
        public Gift.GiftType GiftType;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.SendGifts; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				// ReceiverIds is passed as one sequence argument between the sender and the gift
				// type. The sender comes first and the gift type last.
				return XmlRpcHandler.GenerateMethod("SendGifts",
					SenderId, ReceiverIds, (int)GiftType);
			}
	    }

        #endregion
}

/// <summary>
/// Stores an achievement's state and its progress text for one user.
/// </summary>
public class SetAchievementRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int UserId;
        public int AchievementId;
        public bool IsArrived;
        public string Progress;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.SetAchievement; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				// The arrived flag is sent as the integer 1 or 0, not as a boolean. For example,
				// true is sent as 1.
				return XmlRpcHandler.GenerateMethod("SetAchievement",
					UserId, AchievementId, IsArrived ? 1 : 0, Progress);
			}
	    }

        #endregion
}

/// <summary>
/// Stores the score of one level for one user.
/// </summary>
public class SetLevelProgressRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int UserId;
        public int LevelId;
        public int LevelScore;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.SetLevelProgress; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				return XmlRpcHandler.GenerateMethod("SetLevelProgress",
					UserId, LevelId, LevelScore);
			}
	    }

        #endregion
}

/// <summary>
/// Stores overall progress: score, last level and lives.
/// </summary>
public class SetProgressRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int UserId;
        public int Score;
        public int LastLevelId;
        public int Lives;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.SetProgress; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				// The arguments are sent in the order user, score, last level, lives.
				return XmlRpcHandler.GenerateMethod("SetProgress",
					UserId, Score, LastLevelId, Lives);
			}
	    }

        #endregion
}

/// <summary>
/// Stores a collection of skill values for one user.
/// </summary>
public class SetSkillsRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public IEnumerable<object> Skills;
        public int UserId;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.SetSkills; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				// The user id is sent before the skills, although the fields are declared the
				// other way round.
				return XmlRpcHandler.GenerateMethod("SetSkills",
					UserId, Skills);
			}
	    }

        #endregion
}

/// <summary>
/// Links a social network id of the FB kind to an existing user id.
/// </summary>
public class SetUserIdFBRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int UserId;
        public string SocialNetworkId;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.SetUserIdFB; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				return XmlRpcHandler.GenerateMethod("SetUserIdFB",
					UserId, SocialNetworkId);
			}
	    }

        #endregion
}

/// <summary>
/// Links a social network id of the GC kind to an existing user id.
/// </summary>
public class SetUserIdGCRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int UserId;
		public string SocialNetworkId;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.SetUserIdGC; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				return XmlRpcHandler.GenerateMethod("SetUserIdGC",
					UserId, SocialNetworkId);
			}
	    }

        #endregion
}

/// <summary>
/// Links a social network id of the GP kind to an existing user id.
/// </summary>
public class SetUserIdGPRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int UserId;
        public string SocialNetworkId;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.SetUserIdGP; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				return XmlRpcHandler.GenerateMethod("SetUserIdGP",
					UserId, SocialNetworkId);
			}
	    }

        #endregion
}

/// <summary>
/// Links a social network id of the IG kind to an existing user id.
/// </summary>
public class SetUserIdIGRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int UserId;
        public string SocialNetworkId;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.SetUserIdIG; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				return XmlRpcHandler.GenerateMethod("SetUserIdIG",
					UserId, SocialNetworkId);
			}
	    }

        #endregion
}

/// <summary>
/// Sends a collection of gifts as the only parameter of the call.
/// </summary>
public class SetWarnedGiftsRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public IEnumerable<object> Gifts;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.SetWarnedGifts; }
	    }
	    public string XmlRequest
	    {
		    get
			{
				return XmlRpcHandler.GenerateMethod("SetWarnedGifts",
					Gifts);
			}
	    }

        #endregion
}

/// <summary>
/// Spends keys on a gate level.
/// </summary>
public class UseKeysRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int UserId;
        public int KeysCount;
        public int GateLevelId;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.UseKeys; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				// The gate level is sent before the key count, which is the reverse of the field
				// order. Swapping these would send the count as the level id.
				return XmlRpcHandler.GenerateMethod("UseKeys",
					UserId, GateLevelId, KeysCount);
			}
	    }

        #endregion
}

/// <summary>
/// Consumes a life that arrived as a gift, identified by the gift id.
/// </summary>
public class UseLiveRequest : IXmlRpcRequest
{
        #region Implementation of IXmlRpcRequest

        public int UserId;
        public int GiftId;

		public XmlRpcHandler.RequestType RequestType
	    {
		    get { return XmlRpcHandler.RequestType.UseLive; }
	    }

	    public string XmlRequest
	    {
		    get
			{
				return XmlRpcHandler.GenerateMethod("UseLive",
					UserId, GiftId);
			}
	    }

        #endregion
}

/// <summary>
/// Pairs a request with the response object that will receive its result, so both can be handled
/// together.
/// </summary>
public class RequestResponseInfo
{
	public RequestResponseInfo(IXmlRpcRequest request, IXmlRpcResponse response)
	{
		Request = request;
		Response = response;
	}
	
	public IXmlRpcRequest Request { get; private set; }
	public IXmlRpcResponse Response { get; private set; }

	public string ErrorMessage { get; set; }

	public bool NoErrors
	{
		// True only when no transport error was recorded, a response exists, and that response
		// reports no error. A null response always counts as an error.
		get { return string.IsNullOrEmpty(ErrorMessage) && Response != null && string.IsNullOrEmpty(Response.Error); }
	}

	public void Execute()
	{
		// Does nothing unless both halves are present.
		if (Request != null && Response != null)
		{
			Response.Execute(Request);
		}
	}

	public void GetDebugInfo(out string debugInfo)
	{
		// This text is kept when the request or the response is missing.
		debugInfo = "No info";
		if (Request != null && Response != null)
		{
			Response.GetDebugInfo(Request, out debugInfo);
		}
	}
}

/// <summary>
/// Result of a Facebook user lookup. It holds the found id, or an error.
/// </summary>
public class FindUserFBResponse : IXmlRpcResponse
{
        #region Implementation of IXmlRpcResponse

        /// <summary>
        /// In case of error Error variable must contain error description.
        /// </summary>
        public XmlRpcHandler.RequestType RequestType
        {
            get { return XmlRpcHandler.RequestType.FindUserFB; }
        }

		public string Error
        {
            get; private set;
        }
		public string FacebookUserId { get; private set; }

        /// <summary>
        /// Takes String and converts it to Xml. If Xml is correct and contains all necessary info - stores data
        /// in internal variables.
        /// In case of error stores it in Error variable.
        /// </summary>
        /// <param name="response">XML response. Must be a root element in XML!</param>
		public void SetResponse(string response)
		{
			// Cleared first, so a failed or unrecognized reply leaves an empty id rather than a
			// value from an earlier parse.
			FacebookUserId = string.Empty;
            var methodResponse = XmlRpcHandler.ParseResponse(response);
            if (methodResponse == null || methodResponse.Count < 1)
            {
                Error = "Cannot recognize response";
                return;
            }
			var userId = methodResponse[0] as string;
			// An empty value, a non-string value or "0" all mean that no user matched.
			if (string.IsNullOrEmpty(userId) || userId == "0")
			{
				Error = "User not found";
			}
			else
			{
				FacebookUserId = userId;
			}
		}

        /// <summary>
        /// Executes action, described by response. 
        /// Do not execute if HasErrors value is true!
        /// </summary>
        public void Execute(IXmlRpcRequest parentRequest)
        {
        }

        /// <summary>
        /// Get String debbug information about this response.
        /// Used in validation layer.
        /// </summary>
        public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
        {
			var request = parentRequest as FindUserFBRequest;
			info = string.Format("UserId={0}, FacebookUserId={1}", request.UserId, FacebookUserId);
		}

        #endregion
}

/// <summary>
/// Result of a Game Center user lookup. It holds the found id, or an error.
/// </summary>
public class FindUserGCResponse : IXmlRpcResponse
{
        #region Implementation of IXmlRpcResponse

        /// <summary>
        /// In case of error Error variable must contain error description.
        /// </summary>
        public XmlRpcHandler.RequestType RequestType
        {
            get { return XmlRpcHandler.RequestType.FindUserGC; }
        }

		public string Error
        {
            get; private set;
        }
		public string GameCenterUserId { get; private set; }

        /// <summary>
        /// Takes String and converts it to Xml. If Xml is correct and contains all necessary info - stores data
        /// in internal variables.
        /// In case of error stores it in Error variable.
        /// </summary>
        /// <param name="response">XML response. Must be a root element in XML!</param>
		public void SetResponse(string response)
        {
            // Cleared first, so a failed reply leaves an empty id.
            GameCenterUserId = string.Empty;
            var methodResponse = XmlRpcHandler.ParseResponse(response);
            if (methodResponse == null || methodResponse.Count < 1)
            {
                Error = "Cannot recognize response";
                return;
            }
			var userId = methodResponse[0] as string;
			// An empty value, a non-string value or "0" mean that no user matched.
			if (string.IsNullOrEmpty(userId) || userId == "0")
			{
				Error = "User not found";
			}
			else
			{
				GameCenterUserId = userId;
			}
		}

        /// <summary>
        /// Executes action, described by response. 
        /// Do not execute if HasErrors value is true!
        /// </summary>
        public void Execute(IXmlRpcRequest parentRequest)
        {
        }

        /// <summary>
        /// Get String debbug information about this response.
        /// Used in validation layer.
        /// </summary>
        public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
        {
			var request = parentRequest as FindUserGCRequest;
			info = string.Format("UserId={0}, GameCenterUserId={1}", request.UserId, GameCenterUserId);
		}

        #endregion
}

/// <summary>
/// Result of a Google Play user lookup. It holds the found id, or an error.
/// </summary>
public class FindUserGPResponse : IXmlRpcResponse
{
        #region Implementation of IXmlRpcResponse

        /// <summary>
        /// In case of error Error variable must contain error description.
        /// </summary>
        public XmlRpcHandler.RequestType RequestType
        {
            get { return XmlRpcHandler.RequestType.FindUserGP; }
        }

		public string Error
        {
            get; private set;
        }
		public string GooglePlayUserId { get; private set; }

        /// <summary>
        /// Takes String and converts it to Xml. If Xml is correct and contains all necessary info - stores data
        /// in internal variables.
        /// In case of error stores it in Error variable.
        /// </summary>
        /// <param name="response">XML response. Must be a root element in XML!</param>
		public void SetResponse(string response)
        {
            // Cleared first, so a failed reply leaves an empty id.
            GooglePlayUserId = string.Empty;
            var methodResponse = XmlRpcHandler.ParseResponse(response);
            if (methodResponse == null || methodResponse.Count < 1)
            {
                Error = "Cannot recognize response";
                return;
            }
			var userId = methodResponse[0] as string;
			// An empty value, a non-string value or "0" mean that no user matched.
			if (string.IsNullOrEmpty(userId) || userId == "0")
			{
				Error = "User not found";
			}
			else
			{
				GooglePlayUserId = userId;
			}
		}

        /// <summary>
        /// Executes action, described by response. 
        /// Do not execute if HasErrors value is true!
        /// </summary>
        public void Execute(IXmlRpcRequest parentRequest)
        {
        }

        /// <summary>
        /// Get String debbug information about this response.
        /// Used in validation layer.
        /// </summary>
        public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
        {
			var request = parentRequest as FindUserGPRequest;
			info = string.Format("UserId={0}, GooglePlayUserId={1}", request.UserId, GooglePlayUserId);
		}

        #endregion
}

/// <summary>
/// Result of a user lookup of the IG kind. It holds the found id, or an error.
/// </summary>
public class FindUserIGResponse : IXmlRpcResponse
{
        #region Implementation of IXmlRpcResponse
        public XmlRpcHandler.RequestType RequestType
        {
            get { return XmlRpcHandler.RequestType.FindUserIG; }
        }

		public string Error
        {
            get; private set;
        }
		public string InternalUserId { get; private set; }

        /// <summary>
        /// Takes String and converts it to Xml. If Xml is correct and contains all necessary info - stores data
        /// in internal variables.
        /// In case of error stores it in Error variable.
        /// </summary>
        /// <param name="response">XML response. Must be a root element in XML!</param>
		public void SetResponse(string response)
        {
            // Cleared first, so a failed reply leaves an empty id.
            InternalUserId = string.Empty;
            var methodResponse = XmlRpcHandler.ParseResponse(response);
            if (methodResponse == null || methodResponse.Count < 1)
            {
                Error = "Cannot recognize response";
                return;
            }
			var userId = methodResponse[0] as string;
			// An empty value, a non-string value or "0" mean that no user matched.
			if (string.IsNullOrEmpty(userId) || userId == "0")
			{
				Error = "User not found";
			}
			else
			{
				InternalUserId = userId;
			}
		}

        /// <summary>
        /// Executes action, described by response. 
        /// Do not execute if HasErrors value is true!
        /// </summary>
        public void Execute(IXmlRpcRequest parentRequest)
        {
        }

        /// <summary>
        /// Get String debbug information about this response.
        /// Used in validation layer.
        /// </summary>
        public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
        {
			var request = parentRequest as FindUserIGRequest;
			info = string.Format("UserId={0}, InternalUserId={1}", request.UserId, InternalUserId);
		}

        #endregion
}

/// <summary>
/// Achievement state returned by the server: the arrived flag and the progress text.
/// </summary>
public class GetAchievementResponse : IXmlRpcResponse
{
        #region Implementation of IXmlRpcResponse

        /// <summary>
        /// In case of error Error variable must contain error description.
        /// </summary>
        public XmlRpcHandler.RequestType RequestType
        {
            get { return XmlRpcHandler.RequestType.GetAchievement; }
        }

		public string Error
        {
            get; private set;
        }
		public bool IsArrived { get; private set; }
        public string Progress { get; private set; }

        /// <summary>
        /// Takes String and converts it to Xml. If Xml is correct and contains all necessary info - stores data
        /// in internal variables.
        /// In case of error stores it in Error variable.
        /// </summary>
        /// <param name="response">XML response. Must be a root element in XML!</param>
        public void SetResponse(string response)
        {
            var methodResponse = XmlRpcHandler.ParseResponse(response);
            // The first value must be a struct, which is read as an IDictionary.
            if (methodResponse == null || methodResponse.Count < 1 || !(methodResponse[0] is IDictionary))
            {
                Error = "Cannot recognize response";
                return;
            }
            var dict = (IDictionary)methodResponse[0];
			// Each key is optional. A missing key leaves that property at its default, which is
			// null for progress and false for arrived.
			if (dict.Contains("progress"))
			{
				Progress = (string)dict["progress"];
			}
			if (dict.Contains("arrived"))
			{
				// Any nonzero integer counts as arrived. For example, 2 gives true and 0 gives
				// false. A value that is not a boxed int throws InvalidCastException.
				IsArrived = (int)dict["arrived"] != 0;
			}
        }

        /// <summary>
        /// Executes action, described by response.
        /// Do not execute if HasErrors value is true!
        /// </summary>
        public void Execute(IXmlRpcRequest parentRequest)
        {
        }

        /// <summary>
        /// Get String debbug information about this response.
        /// Used in validation layer.
        /// </summary>
        public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
        {
			var request = parentRequest as GetAchievementRequest;
			info = string.Format("UserId={0}, AchievementId={1}, IsArrived={2}, Progress={3}",
									request.UserId, request.AchievementId, IsArrived, Progress);
		}
        #endregion
}

/// <summary>
/// List of gifts received by the user.
/// </summary>
public class GetGiftsResponse : IXmlRpcResponse
{
        #region Implementation of IXmlRpcResponse

        /// <summary>
        /// In case of error Error variable must contain error description.
        /// </summary>
        public XmlRpcHandler.RequestType RequestType
        {
            get { return XmlRpcHandler.RequestType.GetGifts; }
        }

		public IEnumerable<GiftInfo> Gifts { get; private set; }

        public string Error
        {
            get; private set;
        }

        /// <summary>
        /// Takes String and converts it to Xml. If Xml is correct and contains all necessary info - stores data
        /// in internal variables.
        /// In case of error stores it in Error variable.
        /// </summary>
        /// <param name="response">XML response. Must be a root element in XML!</param>
        public void SetResponse(string response)
        {
            var methodResponse = XmlRpcHandler.ParseResponse(response);
            // The first value must be an array, seen as IEnumerable<object>.
            if (methodResponse == null || methodResponse.Count < 1 || !(methodResponse[0] is IEnumerable<object>))
            {
                Error = "Cannot recognize response";
                return;
            }
            var gifts = methodResponse[0] as IEnumerable<object>;
			// This query is lazy. Each enumeration of Gifts reruns the filter and builds new
			// GiftInfo objects. Entries that are not structs, or that lack senderid or giftid, are
			// dropped silently.
			Gifts = gifts.Select(x => x as IDictionary)
						.Where(x => (x != null) && x.Contains("senderid") && x.Contains("giftid"))
						.Select(x => new GiftInfo(x));
        }

        /// <summary>
        /// Executes action, described by response. 
        /// Do not execute if HasErrors value is true!
        /// </summary>
        public void Execute(IXmlRpcRequest parentRequest)
        {
        }

        /// <summary>
        /// Get String debbug information about this response.
        /// Used in validation layer.
        /// </summary>
        public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
        {
            info = string.Empty;
        }

        #endregion

	    /// <summary>
	    /// One received gift read from a server struct. Any missing key leaves its property at the
	    /// default value.
	    /// </summary>
	    public class GiftInfo
	    {
		    public GiftInfo(IDictionary data)
		    {
				if (data.Contains("giftid"))
				{
					GiftId = (int)data["giftid"];
				}
				if (data.Contains("senderid"))
				{
					SenderId = (int)data["senderid"];
				}
				if (data.Contains("iswarned"))
				{
					// Any nonzero value counts as warned.
					IsWarned = (int)data["iswarned"] != 0;
				}
				DateTime date;
				if (data.Contains("senddate"))
				{
					// A date that is missing or cannot be parsed leaves SentDate at
					// default(DateTime).
					if (DateTime.TryParse((string)data["senddate"], out date))
					{
						SentDate = date;
					}
				}
				if (data.Contains("gifttype"))
				{
					GiftType = (int)data["gifttype"];
				}
		    }

		    public int GiftId { get; private set; }

		    public bool IsWarned { get; private set; }

		    public int SenderId { get; private set; }

		    public DateTime SentDate { get; private set; }

		    public int GiftType { get; private set; }

		    public bool IsValid
		    {
				// A missing id stays 0, so a gift needs both ids present and positive to be valid.
				get { return (GiftId > 0) && (SenderId > 0); }
		    }
	    }
}

/// <summary>
/// Number of keys the user holds.
/// </summary>
public class GetKeysCountResponse : IXmlRpcResponse
{
        #region Implementation of IXmlRpcResponse

        /// <summary>
        /// In case of error Error variable must contain error description.
        /// </summary>
        public XmlRpcHandler.RequestType RequestType
        {
            get { return XmlRpcHandler.RequestType.GetKeysCount; }
        }

		public string Error
        {
            get; private set;
        }

		public int KeysCount;

        /// <summary>
        /// Takes String and converts it to Xml. If Xml is correct and contains all necessary info - stores data
        /// in internal variables.
        /// In case of error stores it in Error variable.
        /// </summary>
        /// <param name="response">XML response. Must be a root element in XML!</param>
        public void SetResponse(string response)
		{
			var methodResponse = XmlRpcHandler.ParseResponse(response);
            if (methodResponse == null || methodResponse.Count < 1 || !(methodResponse[0] is IDictionary))
            {
                Error = "Cannot recognize response";
                return;
            }
            var keyStruct = (IDictionary)methodResponse[0];
			// The keys value must be a boxed int. Any other type is reported as a structure error
			// rather than converted.
			if (!keyStruct.Contains("keys") || !(keyStruct["keys"] is int))
			{
				Error = "Wrong data structure";
				return;
			}
			KeysCount = (int)keyStruct["keys"];
		}

        /// <summary>
        /// Executes action, described by response. 
        /// Do not execute if HasErrors value is true!
        /// </summary>
        public void Execute(IXmlRpcRequest parentRequest)
		{
		}

        /// <summary>
        /// Get String debbug information about this response.
        /// Used in validation layer.
        /// </summary>
        public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
		{
            info = string.Empty;
		}

        #endregion
}

/// <summary>
/// Time of the last gift the user sent.
/// </summary>
public class GetLastSendedGiftTimeResponse : IXmlRpcResponse
{
        #region Implementation of IXmlRpcResponse

        /// <summary>
        /// In case of error Error variable must contain error description.
        /// </summary>
        public XmlRpcHandler.RequestType RequestType
        {
            get { return XmlRpcHandler.RequestType.GetLastSendedGiftTime; }
        }

		public string Error
        {
            get; private set;
        }

		public DateTime LastSendedGiftTime;

        /// <summary>
        /// Takes String and converts it to Xml. If Xml is correct and contains all necessary info - stores data
        /// in internal variables.
        /// In case of error stores it in Error variable.
        /// </summary>
        /// <param name="response">XML response. Must be a root element in XML!</param>
		public void SetResponse(string response)
		{
			var methodResponse = XmlRpcHandler.ParseResponse(response);
            // The reply must be a single string that holds a date.
            if (methodResponse == null || methodResponse.Count < 1 || !(methodResponse[0] is string))
            {
                Error = "Cannot recognize response";
                return;
            }
            // On a failed parse, TryParse still writes DateTime.MinValue into the field before the
            // error is set.
            if (!DateTime.TryParse((string)methodResponse[0], out LastSendedGiftTime))
            {
                Error = "Cannot recognize date";
            }
		}

        /// <summary>
        /// Executes action, described by response. 
        /// Do not execute if HasErrors value is true!
        /// </summary>
		public void Execute(IXmlRpcRequest parentRequest)
		{
		}

        /// <summary>
        /// Get String debbug information about this response.
        /// Used in validation layer.
        /// </summary>
        public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
		{
            info = string.Empty;
        }

        #endregion
}

/// <summary>
/// Gifts the user has sent recently.
/// </summary>
public class GetLastSentGiftsResponse : IXmlRpcResponse
{
        #region Implementation of IXmlRpcResponse

        /// <summary>
        /// In case of error Error variable must contain error description.
        /// </summary>
        public XmlRpcHandler.RequestType RequestType
        {
            get { return XmlRpcHandler.RequestType.GetLastSentGifts; }
        }

		public string Error { get; private set; }

		public IEnumerable<GiftInfo> SentGifts { get; private set; }

        /// <summary>
        /// Takes String and converts it to Xml. If Xml is correct and contains all necessary info - stores data
        /// in internal variables.
        /// In case of error stores it in Error variable.
        /// </summary>
        /// <param name="response">XML response. Must be a root element in XML!</param>
        public void SetResponse(string response)
        {
            var methodResponse = XmlRpcHandler.ParseResponse(response);
			if (methodResponse == null || methodResponse.Count < 1 || !(methodResponse[0] is IEnumerable<object>))
            {
                Error = "cannot recognize response";
                return;
            }
			var gifts = methodResponse[0] as IEnumerable<object>;
			// This list is built once with ToList, so SentGifts does not rerun the query. Only
			// entries that have both receiverid and gifttype are kept.
			SentGifts = gifts.Select(x => x as IDictionary)
						.Where(x => (x != null) && x.Contains("receiverid") && x.Contains("gifttype"))
						.Select(x => new GiftInfo(x)).ToList();
        }

        /// <summary>
        /// Executes action, described by response. 
        /// Do not execute if HasErrors value is true!
        /// </summary>
        public void Execute(IXmlRpcRequest parentRequest)
        {
        }

        /// <summary>
        /// Get String debbug information about this response.
        /// Used in validation layer.
        /// </summary>
        public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
        {
            info = string.Empty;
        }

        #endregion

	    /// <summary>
	    /// One sent gift. It is separate from the received-gift type and keyed by receiver.
	    /// </summary>
	    public class GiftInfo
	    {
		    public GiftInfo(IDictionary data)
		    {
				DateTime date;
				if (data.Contains("senddate"))
				{
					if (DateTime.TryParse((string)data["senddate"], out date))
					{
						SentDate = date;
					}
				}
				if (data.Contains("gifttype"))
				{
					// The integer is cast to the enum without a range check. An unknown number
					// becomes an undefined GiftType value.
					GiftType = (Gift.GiftType)(int)data["gifttype"];
				}
				if (data.Contains("receiverid"))
				{
					ReceiverId = (int)data["receiverid"];
				}
		    }

		    public DateTime SentDate { get; private set; }

		    public Gift.GiftType GiftType { get; private set; }

		    public int ReceiverId { get; private set; }
	    }
}

/// <summary>
/// Stored score of a single level.
/// </summary>
public class GetLevelProgressResponse : IXmlRpcResponse
{
        #region Implementation of IXmlRpcResponse

        /// <summary>
        /// In case of error Error variable must contain error description.
        /// </summary>
        public XmlRpcHandler.RequestType RequestType
        {
            get { return XmlRpcHandler.RequestType.GetLevelProgress; }
        }

		public string Error
        {
            get; private set;
        }
        public int LevelScore { get; private set; }

        /// <summary>
        /// Takes String and converts it to Xml. If Xml is correct and contains all necessary info - stores data
        /// in internal variables.
        /// In case of error stores it in Error variable.
        /// </summary>
        /// <param name="response">XML response. Must be a root element in XML!</param>
        public void SetResponse(string response)
        {
            var methodResponse = XmlRpcHandler.ParseResponse(response);
            if (methodResponse == null || methodResponse.Count < 1)
            {
                Error = "Cannot recognize response";
                return;
            }
            // A boolean in the first slot means that the server has no record for this level.
            if (methodResponse[0] is bool)
            {
                Error = "Cannot find level data";
                return;
            }
            // Any other non-int value throws InvalidCastException here.
            LevelScore = (int)methodResponse[0];
        }

        /// <summary>
        /// Executes action, described by response. 
        /// Do not execute if HasErrors value is true!
        /// </summary>
        public void Execute(IXmlRpcRequest parentRequest)
        {
        }

        /// <summary>
        /// Get String debbug information about this response.
        /// Used in validation layer.
        /// </summary>
        public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
        {
			var request = parentRequest as GetLevelProgressRequest;
			info = string.Format("UserId={0}, LevelId={1}, LevelScore={2}", request.UserId, request.LevelId, LevelScore);
        }

        #endregion
}

/// <summary>
/// Lives count and the time the count was last updated.
/// </summary>
public class GetLivesCountResponse : IXmlRpcResponse
{
        #region Implementation of IXmlRpcResponse

        /// <summary>
        /// In case of error Error variable must contain error description.
        /// </summary>
        public XmlRpcHandler.RequestType RequestType
        {
            get { return XmlRpcHandler.RequestType.GetLivesCount; }
        }

		public string Error
        {
            get; private set;
        }

		public int LivesCount;
        public DateTime LastUpdateTime;

        /// <summary>
        /// Takes String and converts it to Xml. If Xml is correct and contains all necessary info - stores data
        /// in internal variables.
        /// In case of error stores it in Error variable.
        /// </summary>
        /// <param name="response">XML response. Must be a root element in XML!</param>
		public void SetResponse(string response)
		{
			var methodResponse = XmlRpcHandler.ParseResponse(response);
            if (methodResponse == null || methodResponse.Count < 1 || !(methodResponse[0] is IDictionary))
            {
                Error = "Cannot recognize response";
                return;
            }
            var livesStruct = (IDictionary)methodResponse[0];
			// Both keys must be present before either one is read.
			if (!livesStruct.Contains("lives") || !livesStruct.Contains("lastupdatetime"))
			{
				Error = "Wrong data structure";
				return;
			}
			// The count is stored before the date is checked. A bad date therefore still leaves a
			// valid LivesCount beside the error.
			LivesCount = (int)livesStruct["lives"];

			// A failed parse sets LastUpdateTime to DateTime.MinValue.
			if (!DateTime.TryParse((string)livesStruct["lastupdatetime"], out LastUpdateTime))
			{
				Error = "Wrong date format!";
			}
		}

        /// <summary>
        /// Executes action, described by response. 
        /// Do not execute if HasErrors value is true!
        /// </summary>
		public void Execute(IXmlRpcRequest parentRequest)
		{
		}

        /// <summary>
        /// Get String debbug information about this response.
        /// Used in validation layer.
        /// </summary>
        public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
		{
            info = string.Empty;
        }

        #endregion
}

/// <summary>
/// Overall progress of the user: score, last level, lives and keys.
/// </summary>
public class GetProgressResponse : IXmlRpcResponse
{
        #region Implementation of IXmlRpcResponse

        /// <summary>
        /// In case of error Error variable must contain error description.
        /// </summary>
        public XmlRpcHandler.RequestType RequestType
        {
            get { return XmlRpcHandler.RequestType.GetProgress; }
        }

		public string Error { get; private set; }
        public int Score { get; private set; }
        public int LastLevelId { get; private set; }
        public int Lives { get; private set; }
        public int Keys { get; private set; }

        /// <summary>
        /// Takes String and converts it to Xml. If Xml is correct and contains all necessary info - stores data
        /// in internal variables.
        /// In case of error stores it in Error variable.
        /// </summary>
        /// <param name="response">XML response. Must be a root element in XML!</param>
		public void SetResponse(string response)
		{
			var methodResponse = XmlRpcHandler.ParseResponse(response);
            if (methodResponse == null || methodResponse.Count < 1)
            {
                Error = "Cannot recognize response";
                return;
            }
            // Only a Dictionary<string, object> is accepted here. Another IDictionary
            // implementation is reported as unrecognized.
            var structs = methodResponse[0] as Dictionary<string, object>;

            if (structs == null)
            {
                Error = "Cannot recognize response";
                return;
            }

            // All four keys are checked before the values are read.
            if (!structs.ContainsKey("score") || !structs.ContainsKey("lastlevelid") || !structs.ContainsKey("lives") || !structs.ContainsKey("keys"))
            {
                Error = "Wrong data structure";
                return;
            }
            // Each value must be a boxed int, or the cast throws.
            Score = (int)structs["score"];
            LastLevelId = (int)structs["lastlevelid"];
            Lives = (int)structs["lives"];
			Keys = (int)structs["keys"];
		}

        /// <summary>
        /// Executes action, described by response. 
        /// Do not execute if HasErrors value is true!
        /// </summary>
        public void Execute(IXmlRpcRequest parentRequest)
        {
        }

        /// <summary>
        /// Get String debbug information about this response.
        /// Used in validation layer.
        /// </summary>
        public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
        {
			var request = parentRequest as GetProgressRequest;
			info = string.Format("UserId={0}, Score={1}, LastLevelId={2}, Lives={3}",
									request.UserId, Score, LastLevelId, Lives);
        }

        #endregion
}

/// <summary>
/// Scores for a range of levels, keyed by level id.
/// </summary>
public class GetRangeLevelsProgressResponse : IXmlRpcResponse
{
        #region Implementation of IXmlRpcResponse

        /// <summary>
        /// In case of error Error variable must contain error description.
        /// </summary>
        public XmlRpcHandler.RequestType RequestType
        {
            get { return XmlRpcHandler.RequestType.GetRangeLevelsProgress; }
        }

		public string Error { get; private set; }
		/// <summary>
		/// Maps a level id to its score, for example {3: 1200, 4: 900}.
		/// </summary>
		public Dictionary<int, int> LevelsData = new Dictionary<int, int> { };

        /// <summary>
        /// Takes String and converts it to Xml. If Xml is correct and contains all necessary info - stores data
        /// in internal variables.
        /// In case of error stores it in Error variable.
        /// </summary>
        /// <param name="response">XML response. Must be a root element in XML!</param>
        public void SetResponse(string response)
        {
			// Emptied first, so an unrecognized reply leaves no scores from an earlier parse.
			LevelsData.Clear();
	        var methodResponse = XmlRpcHandler.ParseResponse(response);
			// Only a List<object> is accepted as the array.
			if (methodResponse == null || methodResponse.Count < 1 || !(methodResponse[0] is List<object>))
			{
				Error = "Cannot recognize response";
				return;
			}
			var levels = methodResponse[0] as List<object>;
	        // Entries whose levelid or score is missing or not an int are skipped. The rest of the
	        // list still loads.
	        var parsedValues = levels.Select(level => level as IDictionary)
		        .Where(
					levelStruct => levelStruct != null
							&& levelStruct.Contains("levelid") && levelStruct["levelid"] is int
							&& levelStruct.Contains("score") && levelStruct["score"] is int);
	        foreach (var parsedValue in parsedValues)
	        {
				// If a level id is repeated, the later entry overwrites the earlier one instead of
				// throwing.
				LevelsData[(int)parsedValue["levelid"]] = (int)parsedValue["score"];
	        }
		}

        /// <summary>
        /// Executes action, described by response. 
        /// Do not execute if HasErrors value is true!
        /// </summary>
        public void Execute(IXmlRpcRequest parentRequest)
        {
        }

        /// <summary>
        /// Get String debbug information about this response.
        /// Used in validation layer.
        /// </summary>
        public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
        {
            info = string.Empty;
        }

        #endregion
}
