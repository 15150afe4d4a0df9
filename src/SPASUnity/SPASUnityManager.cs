/*
 * Wraps a remote game service's request and response messages behind one Unity singleton that
 * keeps the player's credentials, login state and a cached service status. The static Initialize
 * creates the network singleton and this one, then Init loads any saved user auth and service
 * status from PlayerPrefs. StartService must come after Init: it joins on first run or logs in
 * with the saved auth, and both paths end in a login. Each feature method builds a request
 * message, sends it through NetworkManager.Instance.RequestMessage, and routes failures through
 * onFail, which logs in again on session errors and replays the request on a connection failure.
 * Once joined and logged in, Update sends an Alive request after a minute without network
 * activity.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using SPASUnity.Library;
using SPASUnity.Networks;
using SPASProtocol;
using SPASProtocol.Utility;

using UnityEngine;
 
namespace SPASUnity
{
	// mainbody
	public class SPASUnityManager : TMonoSingleton<SPASUnityManager>
	{
		#region Variable
		/// <summary>
		/// PlayerPrefs key for the user auth, stored as protobuf bytes turned into a UTF-8 string.
		/// setUserAuth writes it and Init reads it; its presence alone makes Init treat the user as
		/// joined.
		/// </summary>
		private static readonly string ms_kUserAuthKeyString = "spasunity_userauth";
		/// <summary>
		/// PlayerPrefs key for the last ServiceStatusInfo received by ServiceStatus. Init reloads
		/// it so CachedServiceStatus has a value before any request.
		/// </summary>
		private static readonly string ms_kServiceStatusKeyString = "spasunity_servicestatus";

		/// <summary>
		/// Delay before join or login is sent again after a failure. retryCoroutine waits this long
		/// in unscaled real time.
		/// </summary>
		private static readonly System.TimeSpan ms_kRetryTime = System.TimeSpan.FromSeconds(3f);
		/// <summary>
		/// Limit on back-to-back replays that onFail allows for CONNECTION_FAIL before it reports
		/// the error to the caller.
		/// </summary>
		private static readonly int ms_kRetryCount = 1;
		/// <summary>
		/// Quiet period that Update waits before sending Alive. If NetworkSyncLocalTime is
		/// 12:00:00, the first Alive can go out at 12:01:00 or later.
		/// </summary>
		private static readonly System.TimeSpan ms_kAliveRequestTime = System.TimeSpan.FromMinutes(1f);

		/// <summary>
		/// Credentials from join, from the saved copy, or from a move key load. Login and move key
		/// generation send them. While this is null, UserID returns an empty string.
		/// </summary>
		private UserAuthInfo m_userAuth;
		/// <summary>
		/// Set by a successful login and by a successful nickname change.
		/// </summary>
		private string m_nickname;
		/// <summary>
		/// Built in Init and handed to NetworkManager before anything is sent.
		/// </summary>
		private ServiceAuthInfo m_serviceAuth;
		/// <summary>
		/// Last tracking data given to NetworkManager by SetTracking.
		/// </summary>
		private TrackingInfo m_tracking;
		/// <summary>
		/// Last known service status, either from PlayerPrefs or from ServiceStatus. It is null if
		/// none was saved or the saved copy could not be decoded.
		/// </summary>
		private ServiceStatusInfo m_serviceStatus;

		private bool m_isInit = false;

		/// <summary>
		/// False while a login is in flight and true after it succeeds. Together with m_isJoined it
		/// gates IsEnableService and so the Alive heartbeat.
		/// </summary>
		private bool m_isLoggedIn = false;
		/// <summary>
		/// True when saved auth exists or a join succeeds. StartService uses it to choose between
		/// join and login.
		/// </summary>
		private bool m_isJoined = false;

		/// <summary>
		/// Server time and local UTC time captured as one pair. CachedServerTimeUtcNow extrapolates
		/// from them without a request.
		/// </summary>
		private System.DateTime m_serverSyncTime;
		private System.DateTime m_localSyncTime;
        #endregion

        #region Event
        /// <summary>
        /// Raised when login fails with USER_HAS_BEEN_BANNED. In that case login does not retry, so
        /// subscribers get the only signal.
        /// </summary>
        public static event System.Action    UserBannedEvent;
		#endregion

		#region Property
		/// <summary>
		/// Returns an empty string rather than null when no user auth is held.
		/// </summary>
		public string UserID
        {
            get
            {
                if (m_userAuth != null)
                {
                    return m_userAuth.UserID;
                }
                return string.Empty;
            }
		}
		public string Nickname
        {
			get
            {
				return m_nickname;
			}
		}
		/// <summary>
		/// May be null; see m_serviceStatus.
		/// </summary>
		public ServiceStatusInfo CachedServiceStatus
        {
			get
            {
				return m_serviceStatus;
			}
		}
		/// <summary>
		/// Adds the local time elapsed since the sync to the synced server time. Example: server
		/// 10:00:00 synced at local 09:59:50 gives 10:00:15 when the local time is 10:00:05. Before
		/// any sync both fields are DateTime.MinValue, so this equals the local UtcNow.
		/// </summary>
		public System.DateTime CachedServerTimeUtcNow
        {
			get
            {
				return m_serverSyncTime + (System.DateTime.UtcNow - m_localSyncTime);
			}
		}
        #endregion

        #region Monobehaivor
        /// <summary>
        /// Overrides the singleton hook with an empty body; teardown does no work here.
        /// </summary>
        public override void Destroy()
        {
           
        }

        /// <summary>
        /// Empty instance hook; setup goes through the static Initialize(serviceID, serviceSecret)
        /// and Init instead.
        /// </summary>
        public override void Initialize()
		{

        }

        // 최초 진입점.
		// SPAS 인스턴스 생성과 동시에 초기화를 처리합니다.
		public static void Initialize(string serviceID, string serviceSecret)
		{
			// The network singleton must exist first, because Init calls
			// NetworkManager.Instance.SetService right away.
			NetworkManager.Create();

            SPASUnityManager.Create();
			// Init runs on the instance that Create just made.
			Instance.Init(serviceID, serviceSecret);
		}

		/// <summary>
		/// Must run before StartService or any request, because it gives NetworkManager the service
		/// auth. It sends nothing to the server; it only restores state saved by earlier runs.
		/// </summary>
		public void Init(string serviceID, string serviceSecret)
		{
			m_serviceAuth = new ServiceAuthInfo();

			m_serviceAuth.ServiceID = serviceID;
			m_serviceAuth.ServiceSecret = serviceSecret;

			NetworkManager.Instance.SetService(m_serviceAuth);
			
			// A saved user auth means join already succeeded earlier, so StartService will go
			// straight to login. This decode is not wrapped in try/catch, so an exception here
			// leaves Init before the service status load and before m_isInit is set.
			if(PlayerPrefs.HasKey(ms_kUserAuthKeyString))
			{
				// Reverses setUserAuth: that method stored the encoded bytes with UTF8.GetString,
				// and here UTF8.GetBytes turns the string back into bytes.
				m_userAuth = ProtobufUtility.Deserialize<UserAuthInfo>(System.Text.Encoding.UTF8.GetBytes(PlayerPrefs.GetString(ms_kUserAuthKeyString)));

				log("Saved User Auth | UserID = " + m_userAuth.UserID);

				m_isJoined = true;
			}

			if(PlayerPrefs.HasKey(ms_kServiceStatusKeyString))
			{
				try
                {
					m_serviceStatus = ProtobufUtility.Deserialize<ServiceStatusInfo>(System.Text.Encoding.UTF8.GetBytes(PlayerPrefs.GetString(ms_kServiceStatusKeyString)));
				}
                catch
                {
					// An undecodable saved status is dropped, not rethrown, so Init still
					// completes.
					m_serviceStatus = null;
				}
			}

            m_isInit = true;

            log("Initialized");
        }

		// Service Start
		public void StartService()
		{
			// Saved users log in with no callbacks. Others join, and join's success handler calls
			// login itself.
			if(m_isJoined)
            {
				login(null, null);
			}
			else
			{
                join();
			}

			log("Start Service");
		}

		/// <summary>
		/// Both values must come from the same moment for the extrapolation in
		/// CachedServerTimeUtcNow to hold. ServerTime passes the local UtcNow read when the reply
		/// arrives.
		/// </summary>
		public void SetServerTime(System.DateTime server, System.DateTime local)
		{
			m_serverSyncTime = server;
			m_localSyncTime = local;
		}

		/// <summary>
		/// True only after a join and a successful login. Because login clears m_isLoggedIn while
		/// it runs, this is false during any re-login, and Update's heartbeat pauses.
		/// </summary>
		public bool IsEnableService()
		{
			return m_isJoined && m_isLoggedIn;
		}
        #endregion

        #region Tracking
        /// <summary>
        /// Packs the fields into a TrackingInfo and goes through the overload below, so both paths
        /// store and forward the data the same way.
        /// </summary>
        public void SetTracking(string deviceID, MarketType market, DevicePlatformType platform, string region, string version)
        {
			var tracking = new TrackingInfo()
			{
				DeviceID = deviceID,
				Market = market,
				Platform = platform,
				Region = region,
				Version = version,
			};

			SetTracking(tracking);
        }
		public void SetTracking(TrackingInfo tracking)
        {
			// Kept here as well as in NetworkManager.
			m_tracking = tracking;

			NetworkManager.Instance.SetTracking(m_tracking);
		}
		#endregion

		#region User
		/// <summary>
		/// Replaces the in-memory auth and persists it, so the next Init treats the user as joined.
		/// </summary>
		public void setUserAuth(UserAuthInfo userAuth)
		{
			m_userAuth = userAuth;

			// The cast exposes Encode. Its bytes are stored as a UTF-8 string, and Init turns them
			// back with GetBytes.
			var result = System.Text.Encoding.UTF8.GetString(((ProtoExtention<UserAuthInfo>)m_userAuth).Encode());

			PlayerPrefs.SetString(ms_kUserAuthKeyString, result);
		}
		#endregion

		#region Network

		/// <summary>
		/// Clears m_isJoined before asking the server for a new user. On success it saves the
		/// returned auth and logs in. On failure it calls itself again after ms_kRetryTime, with no
		/// cap on attempts.
		/// </summary>
		private void join()
		{
			m_isJoined = false;

			var message = new UserJoinRequestMessage();

			NetworkManager.Instance.RequestMessage<UserJoinRequestMessage, UserJoinResultMessage>(message, 
				(UserJoinResultMessage joinResult) => 
				{
					log("Join Success | UserID = " + joinResult.UserAuth.UserID);

					m_isJoined = true;

					// The auth must be stored before login, because login sends m_userAuth.
					setUserAuth(joinResult.UserAuth);

					login();
				}, 
				(RequestErrorType error) => 
				{
					logError("Join", error);

					retry(join, ms_kRetryTime);
				},
				false, 10f, false
			);
		}

		/// <summary>
		/// Sends the current m_userAuth and clears m_isLoggedIn until a reply arrives. On success
		/// it stores the nickname, installs the new session in NetworkManager, then runs OnSuccess;
		/// onFail uses that callback to replay a request that failed on its session. On a ban it
		/// raises UserBannedEvent and stops. On any other error it tries again after ms_kRetryTime
		/// with the same callbacks.
		/// </summary>
		private void login(System.Action OnSuccess = null, System.Action OnFail = null)
		{
			m_isLoggedIn = false;

			var message = new UserLoginRequestMessage();
			message.UserAuth = m_userAuth;

			NetworkManager.Instance.RequestMessage<UserLoginRequestMessage, UserLoginResultMessage>(message, 
				(UserLoginResultMessage loginResult) => 
				{
					log("Login Success" + " | Nickname : " + loginResult.Nickname);
					
					m_nickname = loginResult.Nickname;

					m_isLoggedIn = true;

					// Replaces NetworkManager's session with the key from this login and a request
					// number of zero.
					NetworkManager.Instance.SetSession(new SessionAuthInfo() { SessionKey = loginResult.SessionKey, RequestNum = 0 });

					if(OnSuccess != null)
                    {
						OnSuccess();
					}
				}, 
				(RequestErrorType error) => 
				{
					logError("Login", error);

					if(error == RequestErrorType.USER_HAS_BEEN_BANNED)
                    {
						if(UserBannedEvent != null)
                        {
							UserBannedEvent();
						}
					}
					else
                    {						
						// The lambda keeps the same callbacks, so a request waiting in OnSuccess
						// is still replayed once a later attempt succeeds.
						retry(() => login(OnSuccess, OnFail), ms_kRetryTime);
					}
				},
				false, 10f, true
			);
		}

		/// <summary>
		/// Runs func once after waitTime, as a coroutine on this MonoBehaviour. It therefore stops
		/// if this object is destroyed or deactivated before the wait ends.
		/// </summary>
		public void retry(System.Action func, System.TimeSpan waitTime)
		{
			StartCoroutine(retryCoroutine(func, waitTime));
		}

		public IEnumerator retryCoroutine(System.Action func, System.TimeSpan waitTime)
		{
			// The wait uses real time, not scaled time, so a paused time scale does not hold it.
			// Example: the 3-second TimeSpan becomes 3f.
			yield return new WaitForSecondsRealtime((float)waitTime.TotalSeconds);
			func();
		}

		private void log(string log, bool isError = false)
		{
		}

		/// <summary>
		/// Formats the step name and error into one line for log, marked as an error.
		/// </summary>
		private void logError(string func, RequestErrorType error)
		{
			log(func + " Error : " + error, true);
		}

		#endregion

		#region Feature
		/// <summary>
		/// Each feature request in this region sends its own message type. On failure it gives
		/// onFail a lambda that calls the same method with the same arguments, so a replay builds a
		/// fresh message. OnSuccess is invoked without a null check here, so callers must pass one.
		/// </summary>
		public void CouponUse(string couponKey, 
                              System.Action<RewardResultInfo> OnSuccess, 
                              System.Action<RequestErrorType> OnFail)
        {
            var message = new CouponUseRequestMessage();
			message.CouponKey = couponKey;

			NetworkManager.Instance.RequestMessage<CouponUseRequestMessage, CouponUseResultMessage>(message, 
				(CouponUseResultMessage couponResult) =>
                {
					log("Coupon Use Success");

					// Every reward is logged before OnSuccess receives the whole result.
					couponResult.RewardResult.RewardList.ForEach(x => log("Reward Type : " + x.RewardType + 
						", ID : " + x.TypeID + ", Amount : " + x.Amount));

					OnSuccess(couponResult.RewardResult);
                }, 
				(RequestErrorType error) => 
				{
					onFail("Coupon Use", error, OnFail, () => CouponUse(couponKey, OnSuccess, OnFail));
				},
				true, 10f, false
			);
        }

		/// <summary>
		/// encodedData goes to the server unchanged; this class does not read or change its format.
		/// </summary>
		public void UserDataSave(string encodedData, 
		                         System.Action OnSuccess, 
		                         System.Action<RequestErrorType> OnFail)
        {
			var message = new UserDataSaveRequestMessage();
			message.EncodedData = encodedData;

			NetworkManager.Instance.RequestMessage<UserDataSaveRequestMessage, UserDataSaveResultMessage>(message,
				(UserDataSaveResultMessage userDataSaveResult) =>
                {
					log("User Data Save Success");

					OnSuccess();
                }, 
				(RequestErrorType error) =>
                {
					onFail("User Data Save", error, OnFail, () => UserDataSave(encodedData, OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// Returns the stored string exactly as the server sends it.
		/// </summary>
		public void UserDataLoad(System.Action<string> OnSuccess, 
		                         System.Action<RequestErrorType> OnFail)
        {
            var message = new UserDataLoadRequestMessage();

            NetworkManager.Instance.RequestMessage<UserDataLoadRequestMessage, UserDataLoadResultMessage>(message,
                (UserDataLoadResultMessage userDataLoadResult) =>
                {
					log("User Data Load Success");

                    OnSuccess(userDataLoadResult.EncodedData);
                },
                (RequestErrorType error) =>
                {
					onFail("User Data Load", error, OnFail, () => UserDataLoad(OnSuccess, OnFail));
                },
				true, 10f, false
            );
        }

		/// <summary>
		/// Public data is kept per dataKey; UserPublicDataLoad and UserPublicData read it back with
		/// the same key.
		/// </summary>
		public void UserPublicDataSave(string dataKey,
                                       string encodedPublicData, 
		                               System.Action OnSuccess, 
		                               System.Action<RequestErrorType> OnFail)
        {
			var message = new UserPublicDataSaveRequestMessage();
			message.EncodedPublicData = encodedPublicData;
			message.DataKey = dataKey;

			NetworkManager.Instance.RequestMessage<UserPublicDataSaveRequestMessage, UserPublicDataSaveResultMessage>(message,
				(UserPublicDataSaveResultMessage userPublicDataSaveResult) =>
                {
					log("User Public Data Save Success");

					OnSuccess();
                },
				(RequestErrorType error) =>
                {
					onFail("User Public Data Save", error, OnFail, () => UserPublicDataSave(dataKey, encodedPublicData, OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		public void UserPublicDataLoad(string dataKey, 
                                       System.Action<string> OnSuccess, 
		                               System.Action<RequestErrorType> OnFail)
        {
			var message = new UserPublicDataLoadRequestMessage();
			message.DataKey = dataKey;

			NetworkManager.Instance.RequestMessage<UserPublicDataLoadRequestMessage, UserPublicDataLoadResultMessage>(message,
				(UserPublicDataLoadResultMessage userPublicDataLoadResult) =>
                {
					log("User Public Data Load Success");

					OnSuccess(userPublicDataLoadResult.EncodedPublicData);
                },
				(RequestErrorType error) =>
                {
					onFail("User Public Data Load", error, OnFail, () => UserPublicDataLoad(dataKey, OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// Looks up one dataKey for each user in userIDList. The result list comes back as the
		/// server orders it.
		/// </summary>
		public void UserPublicData(string dataKey, 
                                   List<string> userIDList, 
                                   System.Action<List<UserPublicDataInfo>> OnSuccess, 
		                           System.Action<RequestErrorType> OnFail)
        {
			var message = new UserPublicDataRequestMessage();
			message.DataKey = dataKey;
			message.UserIDList = userIDList;

			NetworkManager.Instance.RequestMessage<UserPublicDataRequestMessage, UserPublicDataResultMessage>(message,
				(UserPublicDataResultMessage userPublicDataResult) =>
				{
					log("User Public Data  Success");

					OnSuccess(userPublicDataResult.UserPublicDataList);
				},
				(RequestErrorType error) =>
				{
					onFail("User Public Data ", error, OnFail, () => UserPublicData(dataKey, userIDList, OnSuccess, OnFail));
				},
				true, 10f, false
			);
        }

		/// <summary>
		/// Sends the current m_userAuth along with the data. The returned move key is what
		/// UserDataLoadMoveKey takes on another install.
		/// </summary>
		public void UserDataGenerateMoveKey(string encodedData, 
		                                    System.Action<string> OnSuccess, 
		                                    System.Action<RequestErrorType> OnFail)
        {
			var message = new UserDataGenerateMoveKeyRequestMessage();
			message.EncodedData = encodedData;
			message.UserAuth = m_userAuth;

			NetworkManager.Instance.RequestMessage<UserDataGenerateMoveKeyRequestMessage, UserDataGenerateMoveKeyResultMessage>(message, 
				(UserDataGenerateMoveKeyResultMessage userDataGenerateMoveKeyResult) =>
                {
					log("User Data Generate Move Key Success | MoveKey : " + userDataGenerateMoveKeyResult.MoveKey);

					OnSuccess(userDataGenerateMoveKeyResult.MoveKey);
                }, 
				(RequestErrorType error) =>
                {
					onFail("User Data Generate Move Key", error, OnFail, () => UserDataGenerateMoveKey(encodedData, OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// On success it adopts the returned user auth, saved to PlayerPrefs, and the returned
		/// session key, without calling login. m_isJoined and m_isLoggedIn are left as they were.
		/// </summary>
		public void UserDataLoadMoveKey(string moveKey, 
		                                System.Action<string> OnSuccess, 
		                                System.Action<RequestErrorType> OnFail)
        {
			var message = new UserDataLoadMoveKeyRequestMessage();
			message.MoveKey = moveKey;

			NetworkManager.Instance.RequestMessage<UserDataLoadMoveKeyRequestMessage, UserDataLoadMoveKeyResultMessage>(message, 
				(UserDataLoadMoveKeyResultMessage userDataLoadMoveKeyResult) =>
                {
					log("User Data Load Move Key Success");

					setUserAuth(userDataLoadMoveKeyResult.UserAuth);
					NetworkManager.Instance.SetSession(new SessionAuthInfo() { SessionKey = userDataLoadMoveKeyResult.SessionKey, RequestNum = 0 });

					OnSuccess(userDataLoadMoveKeyResult.EncodedData);
                }, 
				(RequestErrorType error) =>
                {
					onFail("User Data Load Move Key", error, OnFail, () => UserDataLoadMoveKey(moveKey, OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// The local nickname changes only after the server accepts the new one.
		/// </summary>
		public void UserNicknameChange(string nickname, 
		                               System.Action OnSuccess, 
		                               System.Action<RequestErrorType> OnFail)
        {
			var message = new UserNicknameChangeRequestMessage();
			message.Nickname = nickname;

			NetworkManager.Instance.RequestMessage<UserNicknameChangeRequestMessage, UserNicknameChangeResultMessage>(message, 
				(UserNicknameChangeResultMessage userNicknameChangeResult) =>
                {
					log("User Nickname Change Success");

					// The requested value is stored; nothing is read back from the result.
					m_nickname = nickname;
					OnSuccess();
                }, 
				(RequestErrorType error) =>
                {
					onFail("User Nickname Change", error, OnFail, () => UserNicknameChange(nickname, OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// The DeveloperPayload returned here is meant to go back in PurchaseValidation, together
		/// with the store receipt.
		/// </summary>
		public void PurchaseReady(PurchasePlatformType purchasePlatform, 
                                  string productID, 
                                  System.Action<string> OnSuccess, 
		                          System.Action<RequestErrorType> OnFail)
        {
			var message = new PurchaseReadyRequestMessage();
			message.PlatformType = purchasePlatform;
			message.ProductID = productID;

			NetworkManager.Instance.RequestMessage<PurchaseReadyRequestMessage, PurchaseReadyResultMessage>(message, 
				(PurchaseReadyResultMessage purchaseReadyResult) =>
                {
					log("Purchase Ready Success | DeveloperPayload : " + purchaseReadyResult.DeveloperPayload);

					OnSuccess(purchaseReadyResult.DeveloperPayload);
                }, 
				(RequestErrorType error) => 
                {
					onFail("Purchase Ready", error, OnFail, () => PurchaseReady(purchasePlatform, productID, OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// Unlike the other feature requests, this one passes true as the last RequestMessage
		/// argument, as login does.
		/// </summary>
		public void PurchaseValidation(string developerPayload, 
		                               string productID, 
		                               string receipt, 
		                               PurchasePlatformType purchasePlatform, 
		                               string region, 
		                               System.Action OnSuccess, 
		                               System.Action<RequestErrorType> OnFail)
        {
			var message = new PurchaseValidationRequestMessage();
			message.DeveloperPayload = developerPayload;
			message.ProductID = productID;
			message.Receipt = receipt;
			message.PlatformType = purchasePlatform;
			message.Region = region;

			NetworkManager.Instance.RequestMessage<PurchaseValidationRequestMessage, PurchaseValidationResultMessage>(message, 
				(PurchaseValidationResultMessage purchaseValidationResult) =>
                {
					log("Purchase Validation Success");

					OnSuccess();
                }, 
				(RequestErrorType error) =>
                {
					onFail("Purchase Validation", error, OnFail, () => PurchaseValidation(developerPayload, productID, receipt, purchasePlatform, region, OnSuccess, OnFail));
                },
				true, 10f, true
			);
        }

		/// <summary>
		/// Returns the server's list of purchase logs for the current user as given.
		/// </summary>
		public void PurchaseLog(System.Action<List<PurchaseLogInfo>> OnSuccess,
								System.Action<RequestErrorType> OnFail)
        {
			var message = new PurchaseLogRequestMessage();

			NetworkManager.Instance.RequestMessage<PurchaseLogRequestMessage, PurchaseLogResultMessage>(message, 
				(PurchaseLogResultMessage purchaseLogResult) => 
				{
					log("Purchase Log Success");

					OnSuccess(purchaseLogResult.PurchaseLogInfoList);
				}, 
				(RequestErrorType error) =>
                {
					onFail("Purchase Log", error, OnFail, () => PurchaseLog(OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// The local time is read when the reply arrives, so request latency falls into the offset.
		/// Example: if ServerTime 10:00:00 arrives at local 09:59:58, CachedServerTimeUtcNow later
		/// reads the local time plus 2 s.
		/// </summary>
		public void ServerTime(System.Action<System.DateTime> OnSuccess,
		                       System.Action<RequestErrorType> OnFail)
        {
			var message = new ServiceServerTimeRequestMessage();

			NetworkManager.Instance.RequestMessage<ServiceServerTimeRequestMessage, ServiceServerTimeResultMessage>(message,
				(ServiceServerTimeResultMessage result) =>
                {
					SetServerTime(result.ServerTime, System.DateTime.UtcNow);

					log("Server Time Success | Server Time : " + result.ServerTime);

					OnSuccess(result.ServerTime);
                }, 
				(RequestErrorType error) => 
                {
					onFail("Service Time", error, OnFail, () => ServerTime(OnSuccess, OnFail));
                },
				false, 10f, false);
        }

		/// <summary>
		/// The callback runs before the cache and PlayerPrefs are updated. So inside OnSuccess,
		/// CachedServiceStatus still holds the previous status, and an exception thrown by
		/// OnSuccess skips the save.
		/// </summary>
		public void ServiceStatus(MarketType market, 
		                          System.Action<ServiceStatusInfo> OnSuccess,
		                          System.Action<RequestErrorType> OnFail)
        {
			var message = new ServiceStatusRequestMessage();
			message.Market = market;

			NetworkManager.Instance.RequestMessage<ServiceStatusRequestMessage, ServiceStatusResultMessage>(message,
				(ServiceStatusResultMessage result) =>
				{
					log("Service Status | State : " + result.ServiceStatus + " Notice : " + result.ServiceStatus.Notice +
												   ", Bundle : " + result.ServiceStatus.Bundle +
												   ", Min Client Version : " + result.ServiceStatus.MinClientVersion +
												   ", Allow Client Version : " + result.ServiceStatus.AllowClientVersion +
												   ", New Client Version : " + result.ServiceStatus.NewClientVersion +
												   ", Market Url : " + result.ServiceStatus.MarketUrl);

					OnSuccess(result.ServiceStatus);

					m_serviceStatus = result.ServiceStatus;

					// Stored in the same string form that Init decodes on the next start.
					var encodedStatus = System.Text.Encoding.UTF8.GetString(((ProtoExtention<ServiceStatusInfo>)result.ServiceStatus).Encode());

					PlayerPrefs.SetString(ms_kServiceStatusKeyString, encodedStatus);
				},
				(RequestErrorType error) => 
                {
					onFail("Service Status", error, OnFail, () => ServiceStatus(market, OnSuccess, OnFail));
                },
				false, 10f, false
			);
        }

		/// <summary>
		/// A missing list is replaced by an empty one, so OnSuccess always receives a list.
		/// </summary>
		public void PostList(System.Action<List<PostInfo>> OnSuccess,
		                     System.Action<RequestErrorType> OnFail)
        {
			var message = new PostListRequestMessage();

			NetworkManager.Instance.RequestMessage<PostListRequestMessage, PostListResultMessage>(message, 
				(PostListResultMessage result) =>
                {
					if(result.PostList == null)
						result.PostList = new List<PostInfo>();

					log("Post List Success | Post Count : " + (result.PostList != null ? result.PostList.Count : 0));

					OnSuccess(result.PostList);
                },
				(RequestErrorType error) => 
                {
					onFail("Post List", error, OnFail, () => PostList(OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// RewardResultList is passed on as received and may be null; the log counts null as 0.
		/// </summary>
		public void PostReceive(List<long> postIDList, 
		                        System.Action<List<RewardResultInfo>> OnSuccess, 
		                        System.Action<RequestErrorType> OnFail)
        {
			var message = new PostReceiveRequestMessage();
			message.PostIDList = postIDList;

			NetworkManager.Instance.RequestMessage<PostReceiveRequestMessage, PostReceiveResultMessage>(message,
				(PostReceiveResultMessage result) =>
                {
					log("Post Receive Success | Reward Count : " + (result.RewardResultList != null ? result.RewardResultList.Count : 0));

					OnSuccess(result.RewardResultList);
                },
				(RequestErrorType error) => 
                {
					onFail("Post Receive", error, OnFail, () => PostReceive(postIDList, OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// Sends the score with rankingKey; no check is made here on the score's value.
		/// </summary>
		public void RankingSetScore(string rankingKey, double score, System.Action OnSuccess, System.Action<RequestErrorType> OnFail)
        {
			var message = new RankingSetScoreRequestMessage();
			message.RankingKey = rankingKey;
			message.Score = score;

			NetworkManager.Instance.RequestMessage<RankingSetScoreRequestMessage, RankingSetScoreResultMessage>(message, 
				(RankingSetScoreResultMessage result) => 
				{
					log("Ranking Set Score Success");
					
					OnSuccess();
				},
				(RequestErrorType error) => 
				{
					onFail("Ranking Set Score", error, OnFail, () => RankingSetScore(rankingKey, score, OnSuccess, OnFail));
				},
				true, 10f, false
			);
        }

		/// <summary>
		/// isBeforeSeason is sent as given, selecting between the current and the previous season's
		/// ranking on the server.
		/// </summary>
		public void RankingUser(string rankingKey, List<string> userIDList, bool isBeforeSeason, 
		                        System.Action<List<RankingInfo>> OnSuccess, 
		                        System.Action<RequestErrorType> OnFail)
        {
			var message = new RankingUserRequestMessage();
			message.RankingKey = rankingKey;
			message.RankingUserList = userIDList;
			message.IsBeforeSeason = isBeforeSeason;

			NetworkManager.Instance.RequestMessage<RankingUserRequestMessage, RankingUserResultMessage>(message,
				(RankingUserResultMessage result) => 
                {
					log("Ranking User Success");

					OnSuccess(result.RankingList);
                },
				(RequestErrorType error) => 
                {
					onFail("Ranking User", error, OnFail, () => RankingUser(rankingKey, userIDList, isBeforeSeason, OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// start and end are sent exactly as given; there is no range or order check here.
		/// </summary>
		public void RankingRank(string rankingKey, long start, long end, bool isBeforeSeason, 
		                        System.Action<List<RankingInfo>> OnSuccess, 
		                        System.Action<RequestErrorType> OnFail)
        {
			var message = new RankingRankRequestMessage();
			message.RankingKey = rankingKey;
			message.Start = start;
			message.End = end;
			message.IsBeforeSeason = isBeforeSeason;

			NetworkManager.Instance.RequestMessage<RankingRankRequestMessage, RankingRankResultMessage>(message, 
				(RankingRankResultMessage result) =>
				{
					log("Ranking Rank Success");

					OnSuccess(result.RankingList);
				},
				(RequestErrorType error) => 
                {
					onFail("Ranking Rank Score", error, OnFail, () => RankingRank(rankingKey, start, end, isBeforeSeason, OnSuccess, OnFail));
					},
				true, 10f, false
			);

        }

		/// <summary>
		/// Returns the ranking's length as a long, for the season chosen by isBeforeSeason.
		/// </summary>
		public void RankingLength(string rankingKey, bool isBeforeSeason, System.Action<long> OnSuccess, System.Action<RequestErrorType> OnFail)
        {
			var message = new RankingLengthRequestMessage();
			message.RankingKey = rankingKey;
			message.IsBeforeSeason = isBeforeSeason;

			NetworkManager.Instance.RequestMessage<RankingLengthRequestMessage, RankingLengthResultMessage>(message, 
				(RankingLengthResultMessage result) =>
				{
					log("Ranking Length Success");

					OnSuccess(result.Length);
				},
				(RequestErrorType error) =>
                {
					onFail("Ranking Length Score", error, OnFail, () => RankingLength(rankingKey, isBeforeSeason, OnSuccess, OnFail));
				},
				true, 10f, false
			);

        }

		/// <summary>
		/// Stores match data under rankingKey, along with a default score.
		/// </summary>
		public void RankingMatchDataSave(string rankingKey, 
		                                 string encodedData, 
		                                 double defaultScore, 
		                                 System.Action OnSuccess, 
		                                 System.Action<RequestErrorType> OnFail)
        {
			var message = new RankingMatchDataSaveRequestMessage();
			message.EncodedData = encodedData;
			message.RankingKey = rankingKey;
			message.DefaultScore = defaultScore;

			NetworkManager.Instance.RequestMessage<RankingMatchDataSaveRequestMessage, RankingMatchDataSaveResultMessage>(message,
				(RankingMatchDataSaveResultMessage RankingMatchDataSaveResult) =>
                {
					log("Ranking Match Data Save Success");

					OnSuccess();
                }, 
				(RequestErrorType error) =>
                {
					onFail("Ranking Match Data Save", error, OnFail, () => RankingMatchDataSave(rankingKey, encodedData, defaultScore, OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// The int parameter named retry shadows the retry method inside this method. It is only
		/// copied into the message.
		/// </summary>
		public void RankingMatch(string rankingKey, 
                                 double scoreStart, double scoreEnd, double scoreAdd,
								 int retry, int count,
		                         System.Action<List<RankingMatchInfo>> OnSuccess, 
		                         System.Action<RequestErrorType> OnFail)
        {
			var message = new RankingMatchRequestMessage();
			message.RankingKey = rankingKey;
			message.ScoreStart = scoreStart;
			message.ScoreEnd = scoreEnd;
			message.ScoreAdd = scoreAdd;
			message.Retry = retry;
			message.Count = count;

			NetworkManager.Instance.RequestMessage<RankingMatchRequestMessage, RankingMatchResultMessage>(message, 
				(RankingMatchResultMessage rankingMatchResult) =>
                {
					log("Ranking Match Success");

					OnSuccess(rankingMatchResult.RankingMatchInfoList);
                },
				(RequestErrorType error) =>
                {
					onFail("Ranking Match ", error, OnFail, () => RankingMatch(rankingKey, scoreStart, scoreEnd, scoreAdd, retry, count, OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// The three free-form parameters go into the message unchanged, and may be null.
		/// </summary>
		public void LogCurrency(string currencyName, long currencyValue, long changeAmount, 
		                        string param1, string param2, string param3, 
		                        System.Action OnSuccess,
		                        System.Action<RequestErrorType> OnFail)
        {
			var message = new LogCurrencyRequestMessage();
			message.CurrencyName = currencyName;
			message.CurrencyValue = currencyValue;
			message.ChangeAmount = changeAmount;
			message.Param1 = param1;
			message.Param2 = param2;
			message.Param3 = param3;

			NetworkManager.Instance.RequestMessage<LogCurrencyRequestMessage, LogCurrencyResultMessage>(message, 
				(LogCurrencyResultMessage result) => 
                {
					log("Log Currency Success");

					OnSuccess();
				}, 
				(RequestErrorType error) =>
                {
					onFail("Log Currency", error, OnFail, () => LogCurrency(currencyName, currencyValue, changeAmount, param1, param2, param3, OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// Same shape as LogCurrency, with a name and value in place of the currency fields.
		/// </summary>
		public void LogCustom(string LogName, string LogValue, string param1, string param2, string param3, System.Action OnSuccess,
		                      System.Action<RequestErrorType> OnFail)
        {
			var message = new LogCustomRequestMessage();
			message.LogName = LogName;
			message.LogValue = LogValue;
			message.Param1 = param1;
			message.Param2 = param2;
			message.Param3 = param3;

			NetworkManager.Instance.RequestMessage<LogCustomRequestMessage, LogCustomResultMessage>(message, 
				(LogCustomResultMessage result) => 
                {
					log("Log Custom Success");

					OnSuccess();
				}, 
				(RequestErrorType error) =>
                {
					onFail("Log Custom", error, OnFail, () => LogCustom(LogName, LogValue, param1, param2, param3, OnSuccess, OnFail));
                },
				true, 10f, false
			);
        }

		/// <summary>
		/// Records when Alive last sent a request; this is the time of sending, not of a reply.
		/// </summary>
		System.DateTime m_lastAliveTime = System.DateTime.UtcNow;
		/// <summary>
		/// Both callbacks are optional, and Update calls this with none. A failure still goes
		/// through onFail, so session errors trigger a re-login.
		/// </summary>
		public void Alive(System.Action OnSuccess = null, System.Action<RequestErrorType> OnFail = null)
        {
			var message = new AliveRequestMessage();

			NetworkManager.Instance.RequestMessage<AliveRequestMessage, AliveResultMessage>(message, 
				(AliveResultMessage result) =>
				{
					log("Alive");

					if(OnSuccess != null)
                    {
						OnSuccess();
					}
				}, 
				(RequestErrorType error) =>
				{
					logError("Alive", error);

					onFail("Alive", error, OnFail, () => Alive(OnSuccess, OnFail));
				},
				true, 10f, false);

			// Set right after the request is handed to NetworkManager, before any reply arrives.
			m_lastAliveTime = System.DateTime.UtcNow;
		}
        #endregion

        #region Private
        /// <summary>
        /// Session errors trigger a login whose success callback replays the failed request, and
        /// OnFail is not called for them. Connection failures are replayed under the shared
        /// counter. Any other error is reported to OnFail and followed by a login without a replay.
        /// </summary>
        private void onFail(string funcName, RequestErrorType error, System.Action<RequestErrorType> OnFail, System.Action retryFunc)
        {
			logError(funcName, error);

			switch(error)
            {
				case RequestErrorType.SESSION_AUTH_FAIL:
				case RequestErrorType.SESSION_ENDED:
				case RequestErrorType.SESSION_DUPLICATED:
					{
						// login retries on its own until it succeeds or the user is banned, so the
						// replay waits for a new session.
						login(retryFunc);
					}
					break;

				case RequestErrorType.CONNECTION_FAIL:
					{
						// m_retryCount is one counter shared by all requests, not one per request.
						// With ms_kRetryCount = 1, a connection failure is replayed once. A second
						// consecutive connection failure, from this or any other request, resets
						// the counter and reports to OnFail. An answer from the server since the
						// last replay ends the run of failures.
						if(m_retrySyncTime != NetworkManager.Instance.NetworkSyncLocalTime)
						{
							// A new server sync since the last replay starts a fresh run of
							// failures.
							m_retryCount = 0;
						}
						// Example: with m_retryCount at 0, 1 > 0, so it becomes 1 and the request
						// is replayed. On the next failure with no sync in between, 1 > 1 is
						// false, so the counter is reset and OnFail is called.
						if(ms_kRetryCount > m_retryCount)
						{
							m_retryCount++;
							// Storing the sync time at replay lets the next failure tell whether
							// any answer came in since.
							m_retrySyncTime = NetworkManager.Instance.NetworkSyncLocalTime;
							retryFunc();
						}
						else
						{
							m_retryCount = 0;
							if(OnFail != null)
							{
								OnFail(error);
							}
						}
					}
					break;

				default:
                    {
						if(OnFail != null)
                        {
                            OnFail(error);
                        }

						// The login runs after OnFail, so the caller sees the error before the
						// session is renewed.
						login();
					}
					break;
			}
        }
		
		/// <summary>
		/// Starts at zero; only the connection branch of onFail changes it.
		/// </summary>
		int m_retryCount = 0;
		/// <summary>
		/// DateTime.MinValue until the first connection replay stores a sync time.
		/// </summary>
		System.DateTime m_retrySyncTime;

		/// <summary>
		/// Runs every frame. It sends Alive only when the service is enabled, no request is
		/// processing, and at least ms_kAliveRequestTime has passed since NetworkSyncLocalTime.
		/// </summary>
		void Update()
        {
			if(IsEnableService() == false)
				return;

			// No Alive is sent while NetworkManager reports a request in processing.
			if(NetworkManager.Instance.InProcessing())
				return;

			// Example: if the elapsed time is 40 s, 1 min > 40 s and the method returns. If it is
			// 65 s, the check fails and Alive is sent.
			if(ms_kAliveRequestTime > (System.DateTime.UtcNow - NetworkManager.Instance.NetworkSyncLocalTime))
				return;

			Alive();
		}
		#endregion
	}
}
