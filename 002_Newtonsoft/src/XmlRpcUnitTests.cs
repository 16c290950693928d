/*
 * Unity component that, on Start, runs a fixed sequence of XML-RPC round trips against the server,
 * one at a time. RunAsyncNextTest clears _allowToRunNextTest, calls a test method that builds a
 * request and sends it with OnRequestComplete as the callback, then polls the flag every half
 * second until that callback sets it. OnRequestComplete throws on a missing request, a missing
 * response or a reported error. Only otherwise does it log, execute the response and release the
 * next step. The component removes itself when the sequence ends or when OnServerError is called.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class XmlRpcUnitTests : MonoBehaviour
{
	#region Tests
	/// <summary>
	/// Gate between steps. It is cleared before each send and set only at the end of a successful
	/// OnRequestComplete, so a failing step leaves the coroutine polling indefinitely.
	/// </summary>
	bool _allowToRunNextTest;

	int _originUserId;
	int _user1DatabaseId;
	int _user2DatabaseId;

	List<int> _incomeMessageList = new List<int>(); // IDs of income messages

	void Start()
	{
		this.RunTests();
	}

	public void OnRequestComplete(RequestResponseInfo requestResponseInfo)
	{
		Debug.Log("---------- OnRequestComplete begin ----------");

		// Each of these throws happens before the flag is set, so the sequence stops at this step.
		if (requestResponseInfo.Request == null)
			throw new Exception("No request");

		if (requestResponseInfo.Response == null)
			throw new Exception("No response");

		Debug.Log(string.Format("Request type: {0}", requestResponseInfo.Request.RequestType));
		Debug.Log(string.Format("Response type: {0}", requestResponseInfo.Response.RequestType));
		
		if (!string.IsNullOrEmpty(requestResponseInfo.Response.Error))
			throw new Exception(string.Format("Response error: {0}", requestResponseInfo.Response.Error));

		string requestDebugInfo;
		// Debug info is gathered before Execute runs.
		requestResponseInfo.GetDebugInfo(out requestDebugInfo);
		Debug.Log(requestDebugInfo);

		requestResponseInfo.Execute();

		Debug.Log("---------- OnRequestComplete end ----------");

		_allowToRunNextTest = true;
	}

	public void OnWrongRequest()
	{
		throw new Exception("OnWrongRequest");
	}
	
	public void OnWrongResponse()
	{
		throw new Exception("OnWrongResponse");
	}
	
	public void OnServerError(Exception e)
	{
		Debug.Log(string.Format("OnServerError: {0}", e.Message));
		// Destroying the component also stops its coroutines, which ends the sequence.
		Destroy(this);
	}

	/// <summary>
	/// Runs all tests
	/// </summary>
	public void RunTests()
	{
		StartCoroutine(RunAsyncNextTest());
	}

	IEnumerator RunAsyncNextTest()
	{
		Debug.Log("Starting unit tests!");

		_allowToRunNextTest = false;
		GetUserIdIGTest();
		// Polls every 0.5 seconds, because the callback may arrive on a later frame.
		while (!_allowToRunNextTest)
		{
			yield return new WaitForSeconds(0.5f);
		}

		_allowToRunNextTest = false;
		SetUserIdIGTest();
		while (!_allowToRunNextTest)
		{
			yield return new WaitForSeconds(0.5f);
		}

		// For each of FB, GP and GC, the set test runs before the get test with the same id
		// string, so the get can find what was just stored.
		_allowToRunNextTest = false;
		SetUserIdFBTest();
		while (!_allowToRunNextTest)
		{
			yield return new WaitForSeconds(0.5f);
		}

		_allowToRunNextTest = false;
		GetUserIdFBTest();
		while (!_allowToRunNextTest)
		{
			yield return new WaitForSeconds(0.5f);
		}

		_allowToRunNextTest = false;
		SetUserIdGPTest();
		while (!_allowToRunNextTest)
		{
			yield return new WaitForSeconds(0.5f);
		}

		_allowToRunNextTest = false;
		GetUserIdGPTest();
		while (!_allowToRunNextTest)
		{
			yield return new WaitForSeconds(0.5f);
		}

		_allowToRunNextTest = false;
		SetUserIdGCTest();
		while (!_allowToRunNextTest)
		{
			yield return new WaitForSeconds(0.5f);
		}

		_allowToRunNextTest = false;
		GetUserIdGCTest();
		while (!_allowToRunNextTest)
		{
			yield return new WaitForSeconds(0.5f);
		}

		_allowToRunNextTest = false;
		SetProgressTest();
		while (!_allowToRunNextTest)
		{
			yield return new WaitForSeconds(0.5f);
		}

		_allowToRunNextTest = false;
		// Reads back the progress SetProgressTest wrote for the same current player.
		GetProgressTest();
		while (!_allowToRunNextTest)
		{
			yield return new WaitForSeconds(0.5f);
		}

		_allowToRunNextTest = false;
		// Level 101 is written here and read back by GetLevelProgressTest.
		SetLevelProgressTest();
		while (!_allowToRunNextTest)
		{
			yield return new WaitForSeconds(0.5f);
		}

		_allowToRunNextTest = false;
		GetLevelProgressTest();
		while (!_allowToRunNextTest)
		{
			yield return new WaitForSeconds(0.5f);
		}

		MigrationTest();

		Debug.Log("Unit tests complete!");
		// Removes the component after the last step.
		Destroy(this);
	}

	#region XmlRcp tests

	void GetUserIdIGTest()
	{
		Debug.Log("========= GetUserIdIGTest =========");
		// Uses the current player's SocialNetworkId, so the internal social network controller
		// must already have a current player.
		IPlayerProfile playerProfile = SocialNetworkManager.InternalSocialNetworkController.CurrentPlayer;
		GetUserIdIGRequest request = new GetUserIdIGRequest() { InternalUserId = playerProfile.SocialNetworkId };
		string xmlRequest = request.XmlRequest;
		Debug.Log(xmlRequest);
		XmlRpcHandler.SendModeRequest(request, OnRequestComplete);
	}

	void SetUserIdIGTest()
	{
		Debug.Log("========= SetUserIdIGTest =========");
		// A new Guid on each run gives a fresh id string, while the user id stays 7.
		SetUserIdIGRequest request = new SetUserIdIGRequest() { UserId = 7, SocialNetworkId = Guid.NewGuid().ToString() };
		XmlRpcHandler.SendModeRequest(request, OnRequestComplete);
	}

	void SetUserIdFBTest()
	{
		Debug.Log("========= SetUserIdFBTest =========");
		SetUserIdFBRequest request = new SetUserIdFBRequest() { UserId = 7, SocialNetworkId = "TestFacebookId" };
		XmlRpcHandler.SendModeRequest(request, OnRequestComplete);
	}

	void GetUserIdFBTest()
	{
		Debug.Log("========= GetUserIdFBTest =========");
		GetUserIdFBRequest request = new GetUserIdFBRequest() { FacebookUserId = "TestFacebookId" };
		XmlRpcHandler.SendModeRequest(request, OnRequestComplete);
	}

	void SetUserIdGPTest()
	{
		Debug.Log("========= SetUserIdGPTest =========");
		SetUserIdGPRequest request = new SetUserIdGPRequest() { UserId = 7, SocialNetworkId = "TestGooglePlayId" };
		XmlRpcHandler.SendModeRequest(request, OnRequestComplete);
	}

	void GetUserIdGPTest()
	{
		Debug.Log("========= GetUserIdGPTest =========");
		GetUserIdGPRequest request = new GetUserIdGPRequest() { GooglePlayUserId = "TestGooglePlayId" };
		XmlRpcHandler.SendModeRequest(request, OnRequestComplete);
	}

	void SetUserIdGCTest()
	{
		Debug.Log("========= SetUserIdGCTest =========");
		SetUserIdGCRequest request = new SetUserIdGCRequest() { UserId = 7, SocialNetworkId = "TestGameCenterId" };
		XmlRpcHandler.SendModeRequest(request, OnRequestComplete);
	}

	void GetUserIdGCTest()
	{
		Debug.Log("========= GetUserIdGCTest =========");
		GetUserIdGCRequest request = new GetUserIdGCRequest() { GameCenterUserId = "TestGameCenterId" };
		XmlRpcHandler.SendModeRequest(request, OnRequestComplete);
	}

	void SetProgressTest()
	{
		Debug.Log("========= SetProgressTest =========");
		// Random.Range with int arguments excludes the maximum, so Lives is 1 to 4, Score is 100
		// to 999 and LastLevelId is 1 to 9.
		SetProgressRequest request = new SetProgressRequest()
		{
			UserId = SocialNetworkManager.InternalSocialNetworkController.CurrentPlayer.InternalNetworkId,
			Lives = UnityEngine.Random.Range(1, 5),
			Score = UnityEngine.Random.Range(100, 1000),
			LastLevelId = UnityEngine.Random.Range(1, 10),
		};
		XmlRpcHandler.SendModeRequest(request, OnRequestComplete);
	}

	void GetProgressTest()
	{
		Debug.Log("========= GetProgressTest =========");
		GetProgressRequest request = new GetProgressRequest()
		{
			UserId = SocialNetworkManager.InternalSocialNetworkController.CurrentPlayer.InternalNetworkId
		};
		XmlRpcHandler.SendModeRequest(request, OnRequestComplete);
	}

	void SetLevelProgressTest()
	{
		Debug.Log("========= SetLevelProgressTest =========");
		// LevelScore falls in 100 to 999 by the same int Range rule as in SetProgressTest.
		SetLevelProgressRequest request = new SetLevelProgressRequest()
		{
			LevelId = 101,
			LevelScore = UnityEngine.Random.Range(100, 1000),
			UserId = SocialNetworkManager.InternalSocialNetworkController.CurrentPlayer.InternalNetworkId,
		};
		XmlRpcHandler.SendModeRequest(request, OnRequestComplete);
	}

	void GetLevelProgressTest()
	{
		Debug.Log("========= GetLevelProgressTest =========");
		GetLevelProgressRequest request = new GetLevelProgressRequest()
		{
			LevelId = 101,
			UserId = SocialNetworkManager.InternalSocialNetworkController.CurrentPlayer.InternalNetworkId,
		};
		XmlRpcHandler.SendModeRequest(request, OnRequestComplete);
	}

	#region migration tests

	void MigrationTest()
	{
	}

	#endregion

	#endregion

	#endregion
}
