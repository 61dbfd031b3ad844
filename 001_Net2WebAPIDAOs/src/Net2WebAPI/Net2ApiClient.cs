/*
 * Wraps an access-control server's REST API and its SignalR hub in one client object. Each REST
 * call builds a RestRequest, passes it to Authorize, which reuses the stored token or posts the
 * stored credentials for a new one, and sends it through a single RestClient. That client's
 * interceptor routes every response through HandleResponse, which turns any non-success status
 * into an ApiMFAException. Credentials must be stored with SetCredentials or Authenticate before
 * Authorize adds any header, and before StartSignalR may run. StartSignalR launches one monitor
 * thread that connects the hub, reconnects after it closes and renews the token shortly before
 * expiry, while hub callbacks forward pushed event batches to the public delegates. The token, the
 * credentials object (which is also the renewal lock) and two volatile flags are shared between
 * caller threads, the monitor thread and SignalR's callback threads.
 */
using Microsoft.AspNet.SignalR.Client;
using Net2WebAPI.DAOs;
using Net2WebAPI.Exceptions;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Interceptors;
using RestSharp.Serializers.NewtonsoftJson;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace Net2WebAPI
{
    /// <summary>
    /// One instance holds one server address, one set of credentials, one token and at most one
    /// live hub connection. Token renewal is serialised under a lock, so caller threads and the
    /// monitor thread never post credentials at the same moment.
    /// </summary>
    public class Net2ApiClient
    {
        #region Constants etc.

        /// <summary>
        /// Public default only; the constructor still takes the port explicitly, so callers pass
        /// this value themselves when they want it.
        /// </summary>
        public static readonly int DefaultPort = 8443;

        /// <summary>
        /// In milliseconds, the same unit as the constructor's timeout parameter; 10000 gives a 10
        /// second request timeout.
        /// </summary>
        public static readonly int DefaultTimeout = 10000;
        
        /// <summary>
        /// Renewal margin in seconds. Authorize reuses a token only while more than 300 s remain,
        /// and the monitor thread forces a renewal once 150 s or fewer remain (300 / 2 in integer
        /// arithmetic).
        /// </summary>
        private const int TokenRenewalSeconds = 300;
        
        /// <summary>
        /// Lifecycle of the hub connection as this client tracks it. StartSignalRConnection moves
        /// it from Disconnected to Connecting, a successful start moves it to Connected, SignalR
        /// callbacks move it between Connected and Reconnecting, and the Closed back-off returns it
        /// to Disconnected.
        /// </summary>
        public enum SignalRState
        {
            /// <summary>
            /// Initial value, and the value set after HubConnectionClosed's back-off; the monitor
            /// thread starts a new connection whenever it sees it.
            /// </summary>
            Disconnected,

            /// <summary>
            /// Held from the first step of StartSignalRConnection. After a faulted start it stays
            /// until the Closed callback resets it, so the monitor never begins a second start
            /// meanwhile.
            /// </summary>
            Connecting,

            /// <summary>
            /// Set by the SignalR reconnecting callback; every subscribe method returns false in
            /// this state.
            /// </summary>
            Reconnecting,

            /// <summary>
            /// Only this state lets the subscribe methods invoke the hub and lets the monitor run
            /// its renewal check.
            /// </summary>
            Connected,
        }

        /// <summary>
        /// Substituted by SetCredentials when the caller passes a null, empty or whitespace-only
        /// client ID.
        /// </summary>
        public static readonly string DefaultClientId = ba.bh.Bz();

        #endregion
        #region Public Configuration

        /// <summary>
        /// Host, Port, Timeout and IgnoreCertificateErrors only report the constructor arguments.
        /// They are read-only because the RestClient and the base URL are built from them once.
        /// </summary>
        public string Host { get { return this.host; } }

        public int Port { get { return this.port; } }

        public int Timeout { get { return this.timeout; } }

        /// <summary>
        /// When true, the REST client accepts any server certificate and the hub is started through
        /// TrustingHttpClient instead of its default client.
        /// </summary>
        public bool IgnoreCertificateErrors { get { return this.ignoreCertificateErrors; } }
        
        #endregion

        #region Private Member Variables
        
        /// <summary>
        /// Single RestClient shared by all REST calls. It is built once in the constructor with the
        /// timeout, the response interceptor and the optional certificate callback.
        /// </summary>
        private readonly RestClient client;
        
        /// <summary>
        /// Prefix for the literal resource paths in GetServerAlarmStatus and GetCurrentUser.
        /// </summary>
        private const string ApiBasePath = "api/v1/";
        
        private const string SignalRBasePath = "signalr/";
        
        /// <summary>
        /// Built from host and port in the constructor; the RestClient and every new HubConnection
        /// both use it.
        /// </summary>
        private string baseUrl;

        /// <summary>
        /// Credentials posted to obtain a token. Null until SetCredentials or Authenticate, and
        /// null again after Logout; while it is null, Authorize adds no header. The object is also
        /// the lock that guards renewal, so each SetCredentials call replaces the lock as well.
        /// </summary>
        private ApiAuthorizationReq authorizationRequest;
        
        /// <summary>
        /// Current token and its expiry. Cleared on a 401 response, after the hub closes and on
        /// Logout, which forces the next Authorize to post the credentials again.
        /// </summary>
        private ApiAuthorization authorization;

        /// <summary>
        /// Replaced on every StartSignalRConnection. Authorize copies a renewed token into its
        /// headers, so SignalR's own reconnect attempts send the current token.
        /// </summary>
        private HubConnection hubConnection;

        /// <summary>
        /// Proxy for the hub on the current connection. The subscribe methods invoke it only while
        /// the state is Connected.
        /// </summary>
        private IHubProxy hubProxy;

        /// <summary>
        /// Created once by StartSignalR and never cleared, so a non-null value also records that
        /// the monitor has been started.
        /// </summary>
        private Thread signalRThread;
        
        private bool ignoreCertificateErrors;

        /// <summary>
        /// Also the port that ValidateServerCertificate compares request URIs against.
        /// </summary>
        private int port;

        private string host;

        private int timeout;
        
        /// <summary>
        /// Written by StopSignalR on a caller's thread and read by the monitor loop and the Closed
        /// back-off on other threads, hence volatile. Nothing sets it back to false.
        /// </summary>
        private volatile bool stopRequested = false;

        /// <summary>
        /// Written by the monitor thread and by SignalR callback threads, and read by callers of
        /// the subscribe methods, hence volatile.
        /// </summary>
        private volatile SignalRState signalRState = SignalRState.Disconnected;

        #endregion

        #region Events

        /// <summary>
        /// Raised after a hub start completes without fault, but not after SignalR's own reconnect.
        /// Exceptions thrown by handlers are swallowed. It is a public field, not an event, so
        /// callers can assign it as well as add to it.
        /// </summary>
        public EventHandler SignalRConnected;

        /// <summary>
        /// Raised from the SignalR reconnecting callback after the state has already become
        /// Reconnecting.
        /// </summary>
        public EventHandler SignalRReconnecting;

        /// <summary>
        /// Signature for receiving one pushed batch of live events.
        /// </summary>
        public delegate void OnLiveEventCallBack(List<ApiSignalRLiveEvent> events);

        /// <summary>
        /// Invoked by HandleLiveEvents on a SignalR thread for each batch. Exceptions from the
        /// handler are caught and dropped so they never reach the SignalR client.
        /// </summary>
        public OnLiveEventCallBack OnLiveEvent;

        public delegate void OnLiveRollCallEventCallBack(List<ApiSignalRRollCallEvent> events);

        /// <summary>
        /// Invoked by HandleRollCallEvents for each pushed roll call batch; handler exceptions are
        /// dropped.
        /// </summary>
        public OnLiveRollCallEventCallBack OnLiveRollCallEvent;

        public delegate void OnLiveDoorEventCallBack(List<ApiSignalRDoorEvent> events);

        /// <summary>
        /// Invoked by HandleDoorEvents for each pushed door event batch; handler exceptions are
        /// dropped.
        /// </summary>
        public OnLiveDoorEventCallBack OnLiveDoorEvent;

        public delegate void OnLiveDoorStatusEventCallBack(List<ApiSignalRDoorStatusEvent> events);

        /// <summary>
        /// Invoked by HandleDoorStatusEvents for each pushed door status batch; handler exceptions
        /// are dropped.
        /// </summary>
        public OnLiveDoorStatusEventCallBack OnLiveDoorStatusEvent;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// 
        /// <param name="host">Hostname/IP Address of Net2 API endpoint.</param>
        /// 
        /// <param name="port">Port of Net2 API endpoint.</param>
        /// 
        /// <param name="timeout">Request timeout [milliseconds].</param>
        /// 
        /// <param name="ignoreCertificateErrors">Ignore certificate warnings and errors.</param>
        public Net2ApiClient(string host, int port, int timeout, bool ignoreCertificateErrors = false)
        {
            this.host = host;
            this.port = port;
            this.timeout = timeout;
            this.ignoreCertificateErrors = ignoreCertificateErrors;
            // The base URL depends only on host and port and stays fixed for the client's life, so
            // talking to another server needs a new Net2ApiClient.
            this.baseUrl = string.Format(ba.bh.A(), host, port);
            var options = new RestClientOptions(this.baseUrl);
            // Timeout arrives in milliseconds; 10000 becomes a ten-second TimeSpan applied to
            // every REST request.
            options.Timeout = TimeSpan.FromMilliseconds(timeout);
            // Every response passes through HandleResponse after the request, and HandleResponse
            // throws for any non-success status. Authenticate's catch of ApiMFAException relies on
            // this path.
            options.Interceptors = new List<Interceptor> { new CompatibilityInterceptor { OnAfterRequest = this.HandleResponse } };
            if (ignoreCertificateErrors)
            {
                // Accepts every certificate whatever the policy errors. This callback covers only
                // REST requests; StartSignalRConnection chooses the hub's client separately.
                options.RemoteCertificateValidationCallback = delegate (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
                {
                    return true;
                };
            }
            // Request bodies from AddJsonBody and typed results from Get/Post/Put go through
            // Newtonsoft.Json, the same library HandleResponse uses to read error bodies.
            this.client = new RestClient(options: options, configureSerialization: config => config.UseNewtonsoftJson(), useClientFactory: false); // Sets .NET Client API to use Newtonsoft.Json serializer.
        }

        #endregion
      
        #region Public Methods

        /// <summary>
        /// Starts the monitor thread at most once per client. If the thread already exists, even
        /// after StopSignalR, the call does nothing. Credentials must be stored first because the
        /// monitor authorises the hub from them; without them an ApiException is thrown and no
        /// thread is created.
        /// </summary>
        public void StartSignalR()
        {
            if (this.signalRThread == null)
            {
                if (this.authorizationRequest == null)
                {
                    throw new ApiException(ba.bh.a());
                }
                // A new Thread is a foreground thread by default, so this loop keeps the process
                // alive until StopSignalR is called.
                this.signalRThread = new Thread(this.SignalRMonitor);
                this.signalRThread.Start();
            }
        }

        /// <summary>
        /// Stop periodic SignalR checks
        /// </summary>
        public void StopSignalR()
        {
            // The monitor loop checks this flag once per second, so it exits within about a
            // second. The same flag also cuts short the back-off in HubConnectionClosed.
            this.stopRequested = true;
        }

        /// <summary>
        /// Maps status codes 1 to 10 to fixed descriptions. Zero, negative values and anything
        /// above 10 all get the same default description.
        /// </summary>
        public static string GetStatusDescription(int status)
        {
            switch (status)
            {
                case 1: return ba.bh.B();
                case 2: return ba.bh.b();
                case 3: return ba.bh.C();
                case 4: return ba.bh.c();
                case 5: return ba.bh.D();
                case 6: return ba.bh.d();
                case 7: return ba.bh.E();
                case 8: return ba.bh.e();
                case 9: return ba.bh.F();
                case 10: return ba.bh.f();
                default: return ba.bh.G();
            }
        }

        /// <summary>
        /// Pattern for every getter below: build a request for a fixed resource, add the token
        /// header through Authorize and deserialise the JSON answer into the requested type. A
        /// failure surfaces as the exception HandleResponse throws.
        /// </summary>
        public List<ApiNameId> GetAccessLevels()
        {
            RestRequest request = new RestRequest(ba.bh.g());
            this.Authorize(request);
            return this.client.Get<List<ApiNameId>>(request);
        }

        public ApiNameId GetAccessLevel(int id)
        {
            // Per-item paths fill a format string with the first argument shared by all such paths
            // and the id, so id 7 becomes part of the resource path. The same scheme addresses
            // single items throughout the class.
            RestRequest request = new RestRequest(string.Format(ba.bh.H(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<ApiNameId>(request);
        }

        public ApiAccessLevelDetails GetAccessLevelDetails(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.I(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<ApiAccessLevelDetails>(request);
        }

        /// <summary>
        /// A null body is rejected before any network call. The return value is the server's copy
        /// of the new access level, not the argument object.
        /// </summary>
        public ApiAccessLevelDetails AddAccessLevel(ApiAccessLevelDetails accessLevel)
        {
            if (accessLevel == null)
                throw new ApiException(ba.bh.i());
            RestRequest request = new RestRequest(ba.bh.g());
            request.AddJsonBody<ApiAccessLevelDetails>(accessLevel);
            this.Authorize(request);
            return this.client.Post<ApiAccessLevelDetails>(request);
        }

        /// <summary>
        /// The ID is part of the path, so an access level without one is rejected locally. The
        /// whole object is sent as the JSON body, and the server's updated copy is returned.
        /// </summary>
        public ApiAccessLevelDetails UpdateAccessLevel(ApiAccessLevelDetails accessLevel)
        {
            if (accessLevel == null || !accessLevel.ID.HasValue)
                throw new ApiException(ba.bh.J());
            RestRequest request = new RestRequest(string.Format(ba.bh.H(), ba.bh.h(), accessLevel.ID));
            request.AddJsonBody<ApiAccessLevelDetails>(accessLevel);
            this.Authorize(request);
            return this.client.Put<ApiAccessLevelDetails>(request);
        }

        /// <summary>
        /// Returns nothing, so a failed delete shows up only as the exception from HandleResponse.
        /// </summary>
        public void DeleteAccessLevel(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.H(), ba.bh.h(), id));
            this.Authorize(request);
            this.client.Delete(request);
        }

        public List<ApiArea> GetAreas()
        {
            RestRequest request = new RestRequest(ba.bh.j());
            this.Authorize(request);
            return this.client.Get<List<ApiArea>>(request);
        }

        /// <summary>
        /// Area groups use their own list resource, separate from GetAreas.
        /// </summary>
        public List<ApiNameId> GetAreaGroups()
        {
            RestRequest request = new RestRequest(ba.bh.K());
            this.Authorize(request);
            return this.client.Get<List<ApiNameId>>(request);
        }

        public ApiNameId GetAreaGroup(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.k(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<ApiNameId>(request);
        }

        /// <summary>
        /// Only stores the credentials; nothing is sent until the next Authorize or Authenticate. A
        /// new credentials object also means a new renewal lock. The current token is kept until it
        /// nears expiry or is rejected.
        /// </summary>
        public void SetCredentials(string clientId, string userName, string password)
        {
            // A null, empty or whitespace-only client ID falls back to DefaultClientId.
            if (string.IsNullOrWhiteSpace(clientId))
                clientId = DefaultClientId;
            this.authorizationRequest = new ApiAuthorizationReq()
            {
                UserName = userName,
                Password = password,
                GrantType = ba.bh.L(),
                ClientID = clientId
            };
        }

        /// <summary>
        /// Signs in at once instead of on first use. It returns null after storing a token, or the
        /// MFA challenge when the server asks for one; the caller then continues with
        /// RequestMFAChallenge, SubmitMFACode and RequestMFAAccessToken. Any other failure is
        /// rethrown.
        /// </summary>
        public ApiMFAChallenge Authenticate(string clientId, string userName, string password)
        {
            SetCredentials(clientId, userName, password);
            RestRequest request = new RestRequest(ba.bh.l());
            // Posted without Authorize, because no token exists yet and this request is what
            // obtains one.
            request.AddJsonBody<ApiAuthorizationReq>(authorizationRequest);
            try
            {
                authorization = client.Post<ApiAuthorization>(request);
                return null;
            }
            catch (ApiMFAException ex)
            {
                // HandleResponse fills Challenge only for a 403 whose error equals the one value
                // it recognises. Every other ApiMFAException is rethrown to the caller.
                if (ex.Challenge != null)
                    return ex.Challenge;
                throw ex;
            }
        }

        /// <summary>
        /// A step in the MFA flow that follows Authenticate's challenge. It is posted without a
        /// token because none is held yet, and the challenge token and type must both be non-blank.
        /// </summary>
        public void RequestMFAChallenge(ApiMFAChallengeTypeReq challengeType)
        {
            if (challengeType == null || string.IsNullOrWhiteSpace(challengeType.ChallengeToken) || string.IsNullOrWhiteSpace(challengeType.ChallengeType))
                throw new ApiException(ba.bh.M());
            RestRequest request = new RestRequest(ba.bh.m());
            request.AddJsonBody<ApiMFAChallengeTypeReq>(challengeType);
            this.client.Post(request);
        }

        /// <summary>
        /// Sends the code the user received. A blank challenge token or code is rejected locally
        /// before any request.
        /// </summary>
        public void SubmitMFACode(ApiMFAChallengeCodeReq challengeCode)
        {
            if (challengeCode == null || string.IsNullOrWhiteSpace(challengeCode.ChallengeToken) || string.IsNullOrWhiteSpace(challengeCode.Code))
                throw new ApiException(ba.bh.N());
            RestRequest request = new RestRequest(ba.bh.n());
            request.AddJsonBody<ApiMFAChallengeCodeReq>(challengeCode);
            this.client.Post(request);
        }

        /// <summary>
        /// Final MFA step. It posts to the same endpoint as Authenticate and stores the returned
        /// token, which later Authorize calls reuse until it nears expiry.
        /// </summary>
        public void RequestMFAAccessToken(ApiMFAAccessTokenReq accessTokenRequest)
        {
            if (accessTokenRequest == null || string.IsNullOrWhiteSpace(accessTokenRequest.ChallengeToken) || string.IsNullOrWhiteSpace(accessTokenRequest.GrantType))
                throw new ApiException(ba.bh.O());
            RestRequest request = new RestRequest(ba.bh.l());
            request.AddJsonBody<ApiMFAAccessTokenReq>(accessTokenRequest);
            this.authorization = this.client.Post<ApiAuthorization>(request);
        }

        public List<ApiCardPrintingTemplate> GetCardPrintingTemplates()
        {
            // Like most getters, this relies on Authorize having credentials; without them the
            // request goes out with no token header.
            RestRequest request = new RestRequest(ba.bh.o());
            this.Authorize(request);
            return this.client.Get<List<ApiCardPrintingTemplate>>(request);
        }

        /// <summary>
        /// The door commands OpenDoor, CloseDoor, HoldDoorOpen and ReleaseDoor share the same null
        /// check and error text. They differ only in the resource the command is posted to, and
        /// each returns the server's typed response.
        /// </summary>
        public ApiCommandDoorResponse OpenDoor(ApiCommandDoor command)
        {
            if (command == null)
                throw new ApiException(ba.bh.P());
            RestRequest request = new RestRequest(ba.bh.p());
            request.AddJsonBody<ApiCommandDoor>(command);
            this.Authorize(request);
            return this.client.Post<ApiCommandDoorResponse>(request);
        }

        public ApiCommandDoorResponse CloseDoor(ApiCommandDoor command)
        {
            if (command == null)
                throw new ApiException(ba.bh.P());
            RestRequest request = new RestRequest(ba.bh.Q());
            request.AddJsonBody<ApiCommandDoor>(command);
            this.Authorize(request);
            return this.client.Post<ApiCommandDoorResponse>(request);
        }

        public ApiCommandDoorResponse HoldDoorOpen(ApiCommandDoor command)
        {
            if (command == null)
                throw new ApiException(ba.bh.P());
            RestRequest request = new RestRequest(ba.bh.q());
            request.AddJsonBody<ApiCommandDoor>(command);
            this.Authorize(request);
            return this.client.Post<ApiCommandDoorResponse>(request);
        }

        /// <summary>
        /// A null command fails locally; otherwise the command is posted as is and the server's
        /// reset response is returned.
        /// </summary>
        public ApiCommandAntiPassbackResetResponse ResetAntiPassback(ApiCommandAntiPassbackReset command)
        {
            if (command == null)
                throw new ApiException(ba.bh.R());
            RestRequest request = new RestRequest(ba.bh.r());
            request.AddJsonBody<ApiCommandAntiPassbackReset>(command);
            this.Authorize(request);
            return this.client.Post<ApiCommandAntiPassbackResetResponse>(request);
        }

        public ApiCommandDoorResponse ReleaseDoor(ApiCommandDoor command)
        {
            if (command == null)
                throw new ApiException(ba.bh.P());
            RestRequest request = new RestRequest(ba.bh.S());
            request.AddJsonBody<ApiCommandDoor>(command);
            this.Authorize(request);
            return this.client.Post<ApiCommandDoorResponse>(request);
        }

        /// <summary>
        /// A lockdown command must not be null; the response type is specific to lockdown.
        /// </summary>
        public ApiCommandControlLockdownResponse ControlLockdown(ApiCommandControlLockdown command)
        {
            if (command == null)
                throw new ApiException(ba.bh.s());
            RestRequest request = new RestRequest(ba.bh.T());
            request.AddJsonBody<ApiCommandControlLockdown>(command);
            this.Authorize(request);
            return this.client.Post<ApiCommandControlLockdownResponse>(request);
        }

        /// <summary>
        /// A null door-control command fails locally with its own error text, separate from the
        /// door commands above.
        /// </summary>
        public ApiCommandControlDoorResponse ControlDoor(ApiCommandControlDoor command)
        {
            if (command == null)
                throw new ApiException(ba.bh.t());
            RestRequest request = new RestRequest(ba.bh.U());
            request.AddJsonBody<ApiCommandControlDoor>(command);
            this.Authorize(request);
            return this.client.Post<ApiCommandControlDoorResponse>(request);
        }

        /// <summary>
        /// SerialNumbers must be present. An empty list passes this check and is sent unchanged.
        /// </summary>
        public void SilenceAlarms(ApiCommandSilenceAlarms command)
        {
            if (command == null || command.SerialNumbers == null)
                throw new ApiException(ba.bh.u());
            RestRequest request = new RestRequest(ba.bh.V());
            request.AddJsonBody<ApiCommandSilenceAlarms>(command);
            this.Authorize(request);
            this.client.Post(request);
        }

        /// <summary>
        /// ACUAddress and ReaderID must both have values. StopFlash applies the same check and body
        /// to a different resource.
        /// </summary>
        public void StartFlash(ApiCommandFlash command)
        {
            if (command == null || !command.ACUAddress.HasValue || !command.ReaderID.HasValue)
                throw new ApiException(ba.bh.v());
            RestRequest request = new RestRequest(ba.bh.W());
            request.AddJsonBody<ApiCommandFlash>(command);
            this.Authorize(request);
            this.client.Post(request);
        }

        public void StopFlash(ApiCommandFlash command)
        {
            if (command == null || !command.ACUAddress.HasValue || !command.ReaderID.HasValue)
                throw new ApiException(ba.bh.v());
            RestRequest request = new RestRequest(ba.bh.w());
            request.AddJsonBody<ApiCommandFlash>(command);
            this.Authorize(request);
            this.client.Post(request);
        }

        public List<ApiCustomDay> GetCustomDays()
        {
            RestRequest request = new RestRequest(ba.bh.X());
            this.Authorize(request);
            return this.client.Get<List<ApiCustomDay>>(request);
        }

        public ApiCustomDay GetCustomDay(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.x(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<ApiCustomDay>(request);
        }

        /// <summary>
        /// The server's copy of the new custom day is returned.
        /// </summary>
        public ApiCustomDay AddCustomDay(ApiCustomDay customDay)
        {
            if (customDay == null)
                throw new ApiException(ba.bh.Y());
            RestRequest request = new RestRequest(ba.bh.X());
            request.AddJsonBody<ApiCustomDay>(customDay);
            this.Authorize(request);
            return this.client.Post<ApiCustomDay>(request);
        }

        /// <summary>
        /// Unlike UpdateAccessLevel, this returns nothing, so the caller keeps only its own copy.
        /// </summary>
        public void UpdateCustomDay(ApiCustomDay customDay)
        {
            if (customDay == null || !customDay.ID.HasValue)
                throw new ApiException(ba.bh.y());
            RestRequest request = new RestRequest(string.Format(ba.bh.x(), ba.bh.h(), customDay.ID));
            request.AddJsonBody<ApiCustomDay>(customDay);
            this.Authorize(request);
            this.client.Put(request);
        }

        public void DeleteCustomDay(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.x(), ba.bh.h(), id));
            this.Authorize(request);
            this.client.Delete(request);
        }

        public List<ApiNameId> GetDepartments()
        {
            RestRequest request = new RestRequest(ba.bh.Z());
            this.Authorize(request);
            return this.client.Get<List<ApiNameId>>(request);
        }

        public ApiNameId GetDepartment(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.z(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<ApiNameId>(request);
        }

        /// <summary>
        /// Departments use the shared ApiNameId shape, so adding one needs only a non-null body.
        /// </summary>
        public ApiNameId AddDepartment(ApiNameId department)
        {
            if (department == null)
                throw new ApiException(ba.bh.aA());
            RestRequest request = new RestRequest(ba.bh.Z());
            request.AddJsonBody<ApiNameId>(department);
            this.Authorize(request);
            return this.client.Post<ApiNameId>(request);
        }

        /// <summary>
        /// The ID chooses the path; a department without one is rejected before any request.
        /// </summary>
        public void UpdateDepartment(ApiNameId department)
        {
            if (department == null || !department.ID.HasValue)
                throw new ApiException(ba.bh.aa());
            RestRequest request = new RestRequest(string.Format(ba.bh.z(), ba.bh.h(), department.ID));
            request.AddJsonBody<ApiNameId>(department);
            this.Authorize(request);
            this.client.Put(request);
        }

        public void DeleteDepartment(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.z(), ba.bh.h(), id));
            this.Authorize(request);
            this.client.Delete(request);
        }

        /// <summary>
        /// Sends the query text as an encoded request parameter and deserialises the answer as a
        /// list of T. T must match the JSON shape the server returns for that query.
        /// </summary>
        public List<T> Query<T>(string query)
        {
            RestRequest request = new RestRequest(ba.bh.aB()).AddParameter(ba.bh.ab(), query, true);
            this.Authorize(request);
            return this.client.Get<List<T>>(request);
        }

        /// <summary>
        /// Same request as Query&lt;T&gt;, but it returns the raw response body instead of
        /// deserialising it.
        /// </summary>
        public string Query(string query)
        {
            RestRequest request = new RestRequest(ba.bh.aB()).AddParameter(ba.bh.ab(), query, true);
            this.Authorize(request);
            return this.client.Get(request).Content;
        }

        public List<ApiNameId> GetDoorGroups()
        {
            RestRequest request = new RestRequest(ba.bh.aC());
            this.Authorize(request);
            return this.client.Get<List<ApiNameId>>(request);
        }

        public ApiNameId GetDoorGroup(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.ac(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<ApiNameId>(request);
        }

        /// <summary>
        /// Returns the current state of all doors in one call.
        /// </summary>
        public List<ApiDoorStatus> GetDoorStatuses()
        {
            RestRequest request = new RestRequest(ba.bh.aD());
            this.Authorize(request);
            return this.client.Get<List<ApiDoorStatus>>(request);
        }

        public List<ApiNameId> GetDoors()
        {
            RestRequest request = new RestRequest(ba.bh.ad());
            this.Authorize(request);
            return this.client.Get<List<ApiNameId>>(request);
        }

        public ApiNameId GetDoor(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.aE(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<ApiNameId>(request);
        }

        /// <summary>
        /// The door id fills the path of a per-door access level list.
        /// </summary>
        public List<ApiNameId> GetDoorAccessLevels(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.ae(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<List<ApiNameId>>(request);
        }

        public List<ApiNameId> GetDoorReaders()
        {
            RestRequest request = new RestRequest(ba.bh.aF());
            this.Authorize(request);
            return this.client.Get<List<ApiNameId>>(request);
        }

        /// <summary>
        /// A null body fails locally; nothing is returned on success.
        /// </summary>
        public void SetDoorOpenTime(ApiDoorOpenTime doorOpenTime)
        {
            if (doorOpenTime == null)
                throw new ApiException(ba.bh.af());
            RestRequest request = new RestRequest(ba.bh.aG());
            request.AddJsonBody<ApiDoorOpenTime>(doorOpenTime);
            this.Authorize(request);
            this.client.Post(request);
        }

        public List<ApiNameId> GetEventTypes()
        {
            RestRequest request = new RestRequest(ba.bh.ag());
            this.Authorize(request);
            return this.client.Get<List<ApiNameId>>(request);
        }

        public List<ApiNameId> GetEventSubTypes()
        {
            RestRequest request = new RestRequest(ba.bh.aH());
            this.Authorize(request);
            return this.client.Get<List<ApiNameId>>(request);
        }

        /// <summary>
        /// With null parameters, or with Max unset, the request is sent with no parameter at all.
        /// </summary>
        public List<ApiUnknownTokenEvent> GetLatestUnknownTokens(ApiGetLatestUnknownTokensParameters parameters = null)
        {
            RestRequest request = new RestRequest(ba.bh.ah());
            if (parameters != null)
            {
                if (parameters.Max.HasValue)
                {
                    // Max is cast from its nullable form only after HasValue is checked, so the
                    // cast cannot fail.
                    request.AddParameter<int>(ba.bh.aI(), (int)parameters.Max, true);
                }
            }
            this.Authorize(request);
            return this.client.Get<List<ApiUnknownTokenEvent>>(request);
        }

        /// <summary>
        /// Each filter is added only when supplied: RowCount when it has a value, Where and OrderBy
        /// when they are not blank. For example, RowCount 50 with a blank Where adds just one
        /// parameter. Where and OrderBy are passed as text for the server to interpret.
        /// </summary>
        public List<ApiEvent> GetEvents(ApiGetEventsParameters parameters = null)
        {
            RestRequest request = new RestRequest(ba.bh.ai());
            if (parameters != null)
            {
                if (parameters.RowCount.HasValue)
                {
                    request.AddParameter<int>(ba.bh.aJ(), (int)parameters.RowCount, true);
                }
                if (!string.IsNullOrWhiteSpace(parameters.Where))
                {
                    request.AddParameter(ba.bh.aj(), parameters.Where, true);
                }
                if (!string.IsNullOrWhiteSpace(parameters.OrderBy))
                {
                    request.AddParameter(ba.bh.aK(), parameters.OrderBy, true);
                }
            }         
            this.Authorize(request);
            return this.client.Get<List<ApiEvent>>(request);
        }

        /// <summary>
        /// Posts to the same resource GetEvents reads from; a null event fails locally.
        /// </summary>
        public void AddEvent(ApiAddEvent addEvent)
        {
            if (addEvent == null)
                throw new ApiException(ba.bh.ak());
            RestRequest request = new RestRequest(ba.bh.ai());
            request.AddJsonBody(addEvent);
            this.Authorize(request);
            this.client.Post(request);
        }

        /// <summary>
        /// MaxRows, EventID and Address can be combined freely, and any that are unset are left out
        /// of the request.
        /// </summary>
        public List<ApiEvent> GetUnacknowledgedAlarms(ApiGetUnacknowledgedAlarmsParameters parameters = null)
        {
            RestRequest request = new RestRequest(ba.bh.aL());
            if (parameters != null)
            {
                if (parameters.MaxRows.HasValue)
                {
                    request.AddParameter<int>(ba.bh.al(), (int)parameters.MaxRows, true);
                }
                if (parameters.EventID.HasValue)
                {
                    request.AddParameter<int>(ba.bh.aM(), (int)parameters.EventID, true);
                }
                if (parameters.Address.HasValue)
                {
                    request.AddParameter<int>(ba.bh.am(), (int)parameters.Address, true);
                }
            }
            this.Authorize(request);
            return this.client.Get<List<ApiEvent>>(request);
        }

        /// <summary>
        /// Posts to the same resource GetUnacknowledgedAlarms reads, with EventID and Address as
        /// the only selectors. With null parameters the post carries no selector at all.
        /// </summary>
        public void AcknowledgeAlarms(ApiAcknowledgeAlarmsParameters parameters = null)
        {
            RestRequest request = new RestRequest(ba.bh.aL());
            if (parameters != null)
            {
                if (parameters.EventID.HasValue)
                {
                    request.AddParameter<int>(ba.bh.aM(), (int)parameters.EventID, true);
                }
                if (parameters.Address.HasValue)
                {
                    request.AddParameter<int>(ba.bh.am(), (int)parameters.Address, true);
                }
            }
            this.Authorize(request);
            this.client.Post(request);
        }

        public List<ApiIOBoard> GetIOBoards()
        {
            RestRequest request = new RestRequest(ba.bh.aN());
            this.Authorize(request);
            return this.client.Get<List<ApiIOBoard>>(request);
        }

        public ApiIOBoard GetIOBoard(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.an(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<ApiIOBoard>(request);
        }

        public List<ApiIOBoardInput> GetIOBoardInputs(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.aO(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<List<ApiIOBoardInput>>(request);
        }

        public List<ApiIOBoardOutput> GetIOBoardOutputs(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.ao(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<List<ApiIOBoardOutput>>(request);
        }

        public ApiIOBoardDetails GetIOBoardDetails(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.aP(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<ApiIOBoardDetails>(request);
        }

        /// <summary>
        /// The relay list is sent as the JSON body for board id. A null list is rejected, while an
        /// empty list is sent.
        /// </summary>
        public void SetIOBoardRelays(int id, List<ApiIOBoardRelay> relays)
        {
            if (relays == null)
                throw new ApiException(ba.bh.ap());
            RestRequest request = new RestRequest(string.Format(ba.bh.aQ(), ba.bh.h(), id));
            request.AddJsonBody(relays);
            this.Authorize(request);
            this.client.Post(request);
        }

        public List<ApiOperator> GetOperators()
        {
            RestRequest request = new RestRequest(ba.bh.aq());
            this.Authorize(request);
            return this.client.Get<List<ApiOperator>>(request);
        }

        public List<ApiRollCallReport> GetRollCallReports()
        {
            RestRequest request = new RestRequest(ba.bh.aR());
            this.Authorize(request);
            return this.client.Get<List<ApiRollCallReport>>(request);
        }

        /// <summary>
        /// Report paths take the report id; item paths below take the report id and then the item
        /// id, in that order.
        /// </summary>
        public ApiRollCallReport GetRollCallReport(int reportId)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.ar(), ba.bh.h(), reportId));
            this.Authorize(request);
            return this.client.Get<ApiRollCallReport>(request);
        }

        public List<ApiRollCallReportItem> GetRollCallReportItems(int reportId)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.aS(), ba.bh.h(), reportId));
            this.Authorize(request);
            return this.client.Get<List<ApiRollCallReportItem>>(request);
        }

        public ApiRollCallReportItem GetRollCallReportItem(int reportId, int itemId)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.@as(), ba.bh.h(), reportId, itemId));
            this.Authorize(request);
            return this.client.Get<ApiRollCallReportItem>(request);
        }

        /// <summary>
        /// The user is posted as the body under the report and item path; a null user fails
        /// locally.
        /// </summary>
        public void AddRollCallReportItemUser(int reportId, int itemId, ApiNameId user)
        {
            if (user == null)
                throw new ApiException(ba.bh.aT());
            RestRequest request = new RestRequest(string.Format(ba.bh.at(), ba.bh.h(), reportId, itemId));
            request.AddJsonBody<ApiNameId>(user);
            this.Authorize(request);
            this.client.Post(request);
        }

        public void RemoveRollCallReportItemUser(int reportId, int itemId, int userId)
        {
            // The user id is the third path value, after the report and item ids.
            RestRequest request = new RestRequest(string.Format(ba.bh.aU(), ba.bh.h(), reportId, itemId, userId));
            this.Authorize(request);
            this.client.Delete(request);
        }

        /// <summary>
        /// Answers before sign-in, so it also serves as a reachability check.
        /// </summary>
        public string GetServerAlarmStatus()
        {
            // Built from a literal path and sent without Authorize, so it carries no token header
            // even when one is held. It returns the raw body text.
            RestRequest request = new RestRequest(ApiBasePath + "alarms/status");
            return this.client.Get(request).Content;
        }

        public ApiOperator GetCurrentUser()
        {
            // Uses a literal path under ApiBasePath and, unlike GetServerAlarmStatus, carries the
            // token.
            RestRequest request = new RestRequest(ApiBasePath + "operators/current");
            this.Authorize(request);
            return this.client.Get<ApiOperator>(request);
        }

        /// <summary>
        /// Ends the session this client holds: the live events stop and the token and credentials
        /// are dropped, so later calls need a new sign-in.
        /// </summary>
        public void Logout()
        {
            StopSignalR();
            this.authorization = null;
            // Once the credentials are null, Authorize returns without adding a header. Later REST
            // calls go out unauthenticated until SetCredentials or Authenticate is called again.
            this.authorizationRequest = null;
        }

        public ApiServerFeatures GetServerFeatures()
        {
            RestRequest request = new RestRequest(ba.bh.au());
            this.Authorize(request);
            return this.client.Get<ApiServerFeatures>(request);
        }

        public ApiServerProperties GetServerProperties()
        {
            RestRequest request = new RestRequest(ba.bh.aV());
            this.Authorize(request);
            return this.client.Get<ApiServerProperties>(request);
        }

        /// <summary>
        /// The body is deserialised as a JSON string value, not returned raw as in Query(string).
        /// </summary>
        public string GetServerVersion()
        {
            RestRequest request = new RestRequest(ba.bh.av());
            this.Authorize(request);
            return this.client.Get<string>(request);
        }

        public string GetServerName()
        {
            RestRequest request = new RestRequest(ba.bh.aW());
            this.Authorize(request);
            return this.client.Get<string>(request);
        }

        /// <summary>
        /// Returns the module names as a list of plain strings.
        /// </summary>
        public List<string> GetServerModules()
        {
            RestRequest request = new RestRequest(ba.bh.aw());
            this.Authorize(request);
            return this.client.Get<List<string>>(request);
        }

        /// <summary>
        /// Reads the same per-user resource that SetUserTemporaryAccess posts to.
        /// </summary>
        public ApiHasTemporaryAccess GetTemporaryAccess(int userId)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.aX(), ba.bh.h(), userId));
            this.Authorize(request);
            return this.client.Get<ApiHasTemporaryAccess>(request);
        }

        public ApiSetTemporaryAccessResponse SetUserTemporaryAccess(int userId, ApiTemporaryAccess temporaryAccess)
        {
            if (temporaryAccess == null)
                throw new ApiException(ba.bh.ax());
            RestRequest request = new RestRequest(string.Format(ba.bh.aX(), ba.bh.h(), userId));
            request.AddJsonBody(temporaryAccess);
            this.Authorize(request);
            return this.client.Post<ApiSetTemporaryAccessResponse>(request);
        }

        /// <summary>
        /// Same body type as the per-user variant but a per-department path and response type; a
        /// null body fails locally.
        /// </summary>
        public ApiSetTemporaryAccessDepartmentResponse SetDepartmentTemporaryAccess(int departmentId, ApiTemporaryAccess temporaryAccess)
        {
            if (temporaryAccess == null)
                throw new ApiException(ba.bh.ax());
            RestRequest request = new RestRequest(string.Format(ba.bh.aY(), ba.bh.h(), departmentId));
            request.AddJsonBody(temporaryAccess);
            this.Authorize(request);
            return this.client.Post<ApiSetTemporaryAccessDepartmentResponse>(request);
        }

        /// <summary>
        /// DELETE with no body and no filter.
        /// </summary>
        public void DeleteAllTemporaryAccess()
        {
            RestRequest request = new RestRequest(ba.bh.ay());
            this.Authorize(request);
            this.client.Delete(request);
        }

        public void DeleteDepartmentTemporaryAccess(int departmentId)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.aY(), ba.bh.h(), departmentId));
            this.Authorize(request);
            this.client.Delete(request);
        }

        /// <summary>
        /// The id list travels as a JSON body on a DELETE request. A null list is rejected, while
        /// an empty list is sent.
        /// </summary>
        public void DeleteUsersTemporaryAccess(List<int> userIds)
        {
            if (userIds == null)
                throw new ApiException(ba.bh.aZ());
            RestRequest request = new RestRequest(ba.bh.az());
            request.AddJsonBody<List<int>>(userIds);
            this.Authorize(request);
            this.client.Delete(request);
        }

        /// <summary>
        /// ClockIn and ClockOut post the same body type to different resources, each with its own
        /// null-check error.
        /// </summary>
        public void ClockIn(ApiClock clock)
        {
            if (clock == null)
                throw new ApiException(ba.bh.BA());
            RestRequest request = new RestRequest(ba.bh.Ba());
            request.AddJsonBody(clock);
            this.Authorize(request);
            this.client.Post(request);
        }

        public void ClockOut(ApiClock clock)
        {
            if (clock == null)
                throw new ApiException(ba.bh.BB());
            RestRequest request = new RestRequest(ba.bh.Bb());
            request.AddJsonBody(clock);
            this.Authorize(request);
            this.client.Post(request);
        }

        public List<ApiNameId> GetTimezones()
        {
            RestRequest request = new RestRequest(ba.bh.BC());
            this.Authorize(request);
            return this.client.Get<List<ApiNameId>>(request);
        }

        public ApiNameId GetTimezone(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.Bc(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<ApiNameId>(request);
        }

        /// <summary>
        /// Details use a different path format from GetTimezone for the same id.
        /// </summary>
        public ApiTimezoneDetails GetTimezoneDetails(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.BD(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<ApiTimezoneDetails>(request);
        }

        public ApiTimezoneDetails AddTimezone(ApiTimezoneDetails timezone)
        {
            if (timezone == null)
                throw new ApiException(ba.bh.Bd());
            RestRequest request = new RestRequest(ba.bh.BC());
            request.AddJsonBody(timezone);
            this.Authorize(request);
            return this.client.Post<ApiTimezoneDetails>(request);
        }

        /// <summary>
        /// The ID must be present because it forms the path; the server's updated copy is returned.
        /// </summary>
        public ApiTimezoneDetails UpdateTimezone(ApiTimezoneDetails timezone)
        {
            if (timezone == null || !timezone.ID.HasValue)
                throw new ApiException(ba.bh.BE());
            RestRequest request = new RestRequest(string.Format(ba.bh.Bc(), ba.bh.h(), timezone.ID));
            request.AddJsonBody(timezone);
            this.Authorize(request);
            return this.client.Put<ApiTimezoneDetails>(request);
        }

        public void DeleteTimezone(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.Bc(), ba.bh.h(), id));
            this.Authorize(request);
            this.client.Delete(request);
        }

        public List<ApiUser> GetUsers()
        {
            RestRequest request = new RestRequest(ba.bh.Be());
            this.Authorize(request);
            return this.client.Get<List<ApiUser>>(request);
        }

        /// <summary>
        /// Differs from GetUsers only in the resource requested; both return ApiUser lists.
        /// </summary>
        public List<ApiUser> GetAllUsers()
        {
            RestRequest request = new RestRequest(ba.bh.BF());
            this.Authorize(request);
            return this.client.Get<List<ApiUser>>(request);
        }

        public List<ApiUser> GetDepartmentUsers(int departmentId)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.Bf(), ba.bh.h(), departmentId));
            this.Authorize(request);
            return this.client.Get<List<ApiUser>>(request);
        }

        public ApiUser GetUser(int userId)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.BG(), ba.bh.h(), userId));
            this.Authorize(request);
            return this.client.Get<ApiUser>(request);
        }

        public ApiUser AddUser(ApiUser user)
        {
            if (user == null)
                throw new ApiException(ba.bh.Bg());
            RestRequest request = new RestRequest(ba.bh.Be());
            request.AddJsonBody(user);
            this.Authorize(request);
            return this.client.Post<ApiUser>(request);
        }

        public ApiUser UpdateUser(ApiUser user)
        {
            if (user == null || !user.ID.HasValue)
                throw new ApiException(ba.bh.BH());
            RestRequest request = new RestRequest(string.Format(ba.bh.BG(), ba.bh.h(), user.ID));
            request.AddJsonBody(user);
            this.Authorize(request);
            return this.client.Put<ApiUser>(request);
        }

        public void DeleteUser(int userId, bool purge = false)
        {
            // purge is sent as bool.ToString(), so the parameter value is "True" or "False".
            RestRequest request = new RestRequest(string.Format(ba.bh.BG(), ba.bh.h(), userId)).AddParameter(ba.bh.Bh(), purge.ToString(), true);
            this.Authorize(request);
            this.client.Delete(request);
        }

        /// <summary>
        /// Combines the purge parameter and a JSON id list in one DELETE. A null list is rejected
        /// before any request.
        /// </summary>
        public void DeleteUsers(List<int> userIds, bool purge = false)
        {
            if (userIds == null)
                throw new ApiException(ba.bh.BI());
            RestRequest request = new RestRequest(ba.bh.Be()).AddParameter(ba.bh.Bh(), purge.ToString(), true);
            request.AddJsonBody<List<int>>(userIds);
            this.Authorize(request);
            this.client.Delete(request);
        }

        public List<ApiNameId> GetUserDepartments(int userId)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.Bi(), ba.bh.h(), userId));
            this.Authorize(request);
            return this.client.Get<List<ApiNameId>>(request);
        }

        /// <summary>
        /// The department must carry an ID. It is sent with PUT to the user's department resource,
        /// which DeleteUserDepartments clears.
        /// </summary>
        public void SetUserDepartment(int userId, ApiNameId department)
        {
            if (department == null || !department.ID.HasValue)
                throw new ApiException(ba.bh.BJ());
            RestRequest request = new RestRequest(string.Format(ba.bh.Bi(), ba.bh.h(), userId));
            request.AddJsonBody(department);
            this.Authorize(request);
            this.client.Put(request);
        }

        public void DeleteUserDepartments(int userId)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.Bi(), ba.bh.h(), userId));
            this.Authorize(request);
            this.client.Delete(request);
        }

        public List<ApiToken> GetUserTokens(int userId)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.Bj(), ba.bh.h(), userId));
            this.Authorize(request);
            return this.client.Get<List<ApiToken>>(request);
        }

        public ApiToken GetUserToken(int userId, int tokenId)
        {
            // Token paths take the user id and then the token id, in that order.
            RestRequest request = new RestRequest(string.Format(ba.bh.BK(), ba.bh.h(), userId, tokenId));
            this.Authorize(request);
            return this.client.Get<ApiToken>(request);
        }

        public ApiToken AddUserToken(int userId, ApiToken token)
        {
            if (token == null)
                throw new ApiException(ba.bh.Bk());
            RestRequest request = new RestRequest(string.Format(ba.bh.Bj(), ba.bh.h(), userId));
            request.AddJsonBody(token);
            this.Authorize(request);
            return this.client.Post<ApiToken>(request);
        }

        public void UpdateUserToken(int userId, ApiToken token)
        {
            // A token without an ID is rejected locally because the ID forms the path.
            if (token == null || !token.ID.HasValue)
                throw new ApiException(ba.bh.BL());
            RestRequest request = new RestRequest(string.Format(ba.bh.BK(), ba.bh.h(), userId, token.ID));
            request.AddJsonBody(token);
            this.Authorize(request);
            this.client.Put(request);
        }

        public void DeleteUserToken(int userId, int tokenId)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.BK(), ba.bh.h(), userId, tokenId));
            this.Authorize(request);
            this.client.Delete(request);
        }

        public List<ApiTokenType> GetTokenTypes()
        {
            RestRequest request = new RestRequest(ba.bh.Bl());
            this.Authorize(request);
            return this.client.Get<List<ApiTokenType>>(request);
        }

        public List<ApiCustomFieldName> GetCustomFieldNames()
        {
            RestRequest request = new RestRequest(ba.bh.BM());
            this.Authorize(request);
            return this.client.Get<List<ApiCustomFieldName>>(request);
        }

        public ApiCustomFieldName GetCustomFieldName(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.Bm(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<ApiCustomFieldName>(request);
        }

        public ApiCustomFieldName UpdateCustomFieldName(ApiCustomFieldName customFieldName)
        {
            // The ID must lie between 1 and 15 inclusive. For example, ID 0 or 16 is rejected
            // locally with an ApiException and no request is sent.
            if (customFieldName == null || !customFieldName.ID.HasValue || customFieldName.ID.Value < 1 || customFieldName.ID.Value > 15)
                throw new ApiException(ba.bh.BN());
            RestRequest request = new RestRequest(string.Format(ba.bh.Bm(), ba.bh.h(), customFieldName.ID));
            request.AddJsonBody(customFieldName);
            this.Authorize(request);
            return this.client.Put<ApiCustomFieldName>(request);
        }


        public byte[] GetUserImage(int userId)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.Bn(), ba.bh.h(), userId));
            this.Authorize(request);
            // Returns the raw response bytes without any JSON parsing, unlike SetUserImage, which
            // sends JSON.
            return this.client.DownloadData(request);
        }

        public void SetUserImage(int userId, byte[] image)
        {
            if (image == null || image.Length == 0)
                throw new ApiException(ba.bh.BO());
            RestRequest request = new RestRequest(string.Format(ba.bh.Bn(), ba.bh.h(), userId));
            // Bytes are Base64-encoded into an ApiBase64 JSON body; for example, 3 bytes become 4
            // characters. Null or zero-length images were rejected above.
            request.AddJsonBody(new ApiBase64() { Base64Data = Convert.ToBase64String(image) });
            this.Authorize(request);
            this.client.Put(request);
        }

        public void DeleteUserImage(int userId)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.Bn(), ba.bh.h(), userId));
            this.Authorize(request);
            this.client.Delete(request);
        }


        public List<ApiNameId> GetUserGroups()
        {
            RestRequest request = new RestRequest(ba.bh.Bo());
            this.Authorize(request);
            return this.client.Get<List<ApiNameId>>(request);
        }

        public ApiNameId GetUserGroup(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.BP(), ba.bh.h(), id));
            this.Authorize(request);
            return this.client.Get<ApiNameId>(request);
        }

        public ApiNameId AddUserGroup(ApiNameId userGroup)
        {
            // A null group fails locally; the server's copy is returned.
            if (userGroup == null)
                throw new ApiException(ba.bh.Bp());
            RestRequest request = new RestRequest(ba.bh.Bo());
            request.AddJsonBody(userGroup);
            this.Authorize(request);
            return this.client.Post<ApiNameId>(request);
        }

        public ApiNameId UpdateUserGroup(ApiNameId userGroup)
        {
            if (userGroup == null || !userGroup.ID.HasValue)
                throw new ApiException(ba.bh.BQ());
            RestRequest request = new RestRequest(string.Format(ba.bh.BP(), ba.bh.h(), userGroup.ID));
            request.AddJsonBody(userGroup);
            this.Authorize(request);
            return this.client.Put<ApiNameId>(request);
        }

        public void DeleteUserGroup(int id)
        {
            RestRequest request = new RestRequest(string.Format(ba.bh.BP(), ba.bh.h(), id));
            this.Authorize(request);
            this.client.Delete(request);
        }

        public List<ApiVersion> GetVersions()
        {
            // Passes the resource string directly and skips Authorize, so no token header is
            // added.
            return this.client.Get<List<ApiVersion>>(ba.bh.Bq());
        }

        public Task<List<ApiVersion>> GetVersionsAsync()
        {
            // Async counterpart with the same resource, also without a token.
            return this.client.GetAsync<List<ApiVersion>>(ba.bh.Bq());
        }

        #endregion

        #region Public Additional SignalR Methods

        /// <summary>
        /// Returns true only when the state was Connected and Invoke did not throw synchronously.
        /// Invoke's Task is not awaited, so true means the call was issued, not that the server
        /// accepted it. Nothing records subscriptions, so after the monitor builds a new
        /// connection, callers must subscribe again, for example from SignalRConnected.
        /// </summary>
        public bool SubscribeToLiveEvents()
        {
            try
            {
                if (this.signalRState == SignalRState.Connected)
                {
                    this.hubProxy.Invoke(ba.bh.BR());
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Same rules as SubscribeToLiveEvents: false when not Connected or when Invoke throws at
        /// once.
        /// </summary>
        public bool UnsubscribeFromLiveEvents()
        {
            try
            {
                if (this.signalRState == SignalRState.Connected)
                {
                    this.hubProxy.Invoke(ba.bh.Br());
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Passes the report id as the hub method's argument. It returns false whenever the state
        /// is not Connected.
        /// </summary>
        public bool SubscribeToRollCallEvents(int id)
        {
            try
            {
                if (this.signalRState == SignalRState.Connected)
                {
                    this.hubProxy.Invoke(ba.bh.BS(), id);
                    return true;
                }
            }
            catch { }
            return false;
        }

        public bool UnsubscribeFromRollCallEvents(int id)
        {
            try
            {
                if (this.signalRState == SignalRState.Connected)
                {
                    this.hubProxy.Invoke(ba.bh.Bs(), id);
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Door id is the hub method's argument; same Connected rule and swallowed errors.
        /// </summary>
        public bool SubscribeToDoorEvents(int id)
        {
            try
            {
                if (this.signalRState == SignalRState.Connected)
                {
                    this.hubProxy.Invoke(ba.bh.BT(), id);
                    return true;
                }
            }
            catch { }
            return false;
        }

        public bool UnsubscribeFromDoorEvents(int id)
        {
            try
            {
                if (this.signalRState == SignalRState.Connected)
                {
                    this.hubProxy.Invoke(ba.bh.Bt(), id);
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Door id is the hub method's argument; same Connected rule and swallowed errors.
        /// </summary>
        public bool SubscribeToDoorStatusEvents(int id)
        {
            try
            {
                if (this.signalRState == SignalRState.Connected)
                {
                    this.hubProxy.Invoke(ba.bh.BU(), id);
                    return true;
                }
            }
            catch { }
            return false;
        }

        public bool UnsubscribeFromDoorStatusEvents(int id)
        {
            try
            {
                if (this.signalRState == SignalRState.Connected)
                {
                    this.hubProxy.Invoke(ba.bh.Bu(), id);
                    return true;
                }
            }
            catch { }
            return false;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Adds the token header to a RestRequest or a HubConnection, renewing the token first if
        /// needed. Any other target, including null from the monitor thread, only triggers renewal.
        /// It does nothing while no credentials are stored.
        /// </summary>
        private void Authorize(object target)
        {
            if (this.authorizationRequest != null)
            {
                // The lock makes the expiry check and the renewal one step, so the monitor thread
                // and caller threads cannot both post credentials at once.
                lock (this.authorizationRequest)
                {
                    bool authorized = false;
                    if (this.authorization != null)
                    {
                        if (this.authorization.ExpiryDatetime.HasValue)
                        {
                            // Reuse needs a known expiry more than 300 s ahead. For example, an
                            // expiry 400 s away keeps the token, while one 250 s away, or no
                            // expiry at all, posts the credentials again.
                            if (this.authorization.ExpiryDatetime.Value.Subtract(DateTime.UtcNow).TotalSeconds > TokenRenewalSeconds)
                                authorized = true;
                        }
                    }
                    if (!authorized)
                    {
                        // Re-posts the stored credentials to the token endpoint. This request does
                        // not pass through Authorize itself.
                        RestRequest request = new RestRequest(ba.bh.l());
                        request.AddJsonBody<ApiAuthorizationReq>(authorizationRequest);
                        try
                        {
                            // If this post throws, the exception is swallowed and authorized stays
                            // false, so the caller's request goes out without a header and the
                            // server's rejection reaches HandleResponse.
                            this.authorization = this.client.Post<ApiAuthorization>(request);
                            authorized = true;
                            if (hubConnection != null)
                            {
                                // A live hub connection gets the new token too, so SignalR's own
                                // reconnect attempts send the current one.
                                this.hubConnection.Headers[ba.bh.BV()] = this.authorization.TokenType + ba.bh.Bv() + this.authorization.AccessToken;
                            }
                        }
                        catch { }
                    }
                    if (authorized)
                    {
                        // AddOrUpdateHeader replaces any earlier value, so authorising the same
                        // request twice leaves a single header.
                        if (target is RestRequest)
                        {
                            (target as RestRequest).AddOrUpdateHeader(ba.bh.BV(), this.authorization.TokenType + ba.bh.Bv() + this.authorization.AccessToken);
                        }
                        else if (target is HubConnection)
                        {
                            (target as HubConnection).Headers[ba.bh.BV()] = this.authorization.TokenType + ba.bh.Bv() + this.authorization.AccessToken;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after every REST response. Success passes straight through; every other status
        /// throws ApiMFAException carrying the status code, the best message found and, in the MFA
        /// case, the challenge.
        /// </summary>
        private ValueTask HandleResponse(HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
                return new ValueTask();
            // Dropping the token on 401 forces the next Authorize to post the credentials,
            // whatever expiry the old token claimed.
            if (response.StatusCode == HttpStatusCode.Unauthorized && authorizationRequest != null)
                authorization = null;
            // Fallback message is the status enum's name, for example NotFound for 404.
            String message = response.StatusCode.ToString();
            ApiMFAChallenge challenge = null;
            // Any read or parse failure below is swallowed, leaving the status-name message and no
            // challenge.
            try
            {
                if (response.Content != null)
                {
                    // The body is read synchronously, so the method can stay non-async and throw
                    // directly.
                    String content = response.Content.ReadAsStringAsync().Result; // https://stackoverflow.com/questions/14436606/converting-from-task-to-string-without-await-async
                    // A 403 body is read as an MFA challenge and its error text becomes the
                    // message. The challenge is kept only when that error equals the one
                    // recognised value, which is the only case where Authenticate returns it.
                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        challenge = JsonConvert.DeserializeObject<ApiMFAChallenge>(content);
                        if (challenge != null && challenge.Error != null)
                        {
                            message = challenge.Error;
                            if (!string.Equals(ba.bh.BW(), challenge.Error))
                                challenge = null;
                        }
                    }
                    else
                    {
                        // Every other failure uses the server's Message field when it is present
                        // and non-blank.
                        ApiHTTPMessage httpMessage = JsonConvert.DeserializeObject<ApiHTTPMessage>(content);
                        if (httpMessage != null && !string.IsNullOrWhiteSpace(httpMessage.Message))
                            message = httpMessage.Message;
                    }
                }
            }
            catch { }
            // Reached for every non-success response, so this method never returns normally for
            // one.
            throw new ApiMFAException(response.StatusCode, message, challenge);
        }

        /// <summary>
        /// Thread for re-connecting SignalR connection, if disconnected.
        /// </summary>
        private void SignalRMonitor()
        {
            // Runs once per second until StopSignalR. Each pass starts a connection if the state
            // is Disconnected, and then, while Connected, renews the token once 150 s or fewer
            // remain.
            while (!this.stopRequested)
            {
                if (this.signalRState == SignalRState.Disconnected)
                    StartSignalRConnection();
                try
                {
                    if (this.authorizationRequest != null && this.signalRState == SignalRState.Connected)
                    {
                        bool renew = false;
                        // Reads the token under the same lock as Authorize, so it never sees a
                        // renewal half done.
                        lock (this.authorizationRequest)
                        {
                            if (this.authorization != null)
                            {
                                DateTime expiry = this.authorization.ExpiryDatetime.Value;
                                TimeSpan remaining = expiry.Subtract(DateTime.UtcNow);
                                // The threshold is 300 / 2 = 150 s. With 120 s left, renew is set,
                                // and Authorize(null) then sees 120 <= 300, posts the credentials
                                // and updates the hub's header too.
                                if (remaining.TotalSeconds <= TokenRenewalSeconds / 2)
                                    renew = true;
                            }
                        }
                        if (renew)
                            Authorize(null);
                    }
                }
                catch { }
                // This one-second pause sets both the reconnect polling rate and how quickly
                // StopSignalR is noticed.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Start SignalR Connection
        /// </summary>
        private void StartSignalRConnection()
        {
            // Set first, so the state is never Disconnected while a connection is being built.
            this.signalRState = SignalRState.Connecting;
            if (this.hubConnection != null)
            {
                // Detaching Closed from the old connection keeps a late close of that connection
                // from resetting the state of the new one.
                this.hubConnection.Closed -= HubConnectionClosed;
            }
            this.hubConnection = new HubConnection(baseUrl);
            this.hubConnection.Reconnecting += HubConnectionReconnecting;
            this.hubConnection.Reconnected += HubConnectionReconnected;
            this.hubConnection.Closed += HubConnectionClosed;
            // The proxy and its handlers are set up before Start, because the SignalR client needs
            // hub proxies created before the connection starts.
            this.hubProxy = this.hubConnection.CreateHubProxy(ba.bh.Bw());
            this.hubProxy.On<List<ApiSignalRLiveEvent>>(ba.bh.BX(), HandleLiveEvents);
            this.hubProxy.On<List<ApiSignalRRollCallEvent>>(ba.bh.Bx(), HandleRollCallEvents);
            this.hubProxy.On<List<ApiSignalRDoorEvent>>(ba.bh.BY(), HandleDoorEvents);
            this.hubProxy.On<List<ApiSignalRDoorStatusEvent>>(ba.bh.By(), HandleDoorStatusEvents);
            // Puts the current token into the connection headers before the handshake. With no
            // credentials, the connection starts without one.
            Authorize(this.hubConnection);
            Task task;
            // The certificate choice mirrors the REST client: TrustingHttpClient only when
            // certificate errors are to be ignored.
            if (this.ignoreCertificateErrors)
            {
                task = this.hubConnection.Start(new TrustingHttpClient());
            }
            else
            {
                task = this.hubConnection.Start();
            }
            // Waits on the continuation, not on the start task, so a failed start does not throw
            // here; HubConnectionStarted decides whether the state becomes Connected.
            task.ContinueWith(this.HubConnectionStarted).Wait();
        }

        /// <summary>
        /// Called by SignalR client when attempting to reconnect to the server after an error has occurred.
        /// </summary>
        private void HubConnectionReconnecting()
        {
            // The state changes before the handler runs, so subscribe calls made from
            // SignalRReconnecting already return false.
            this.signalRState = SignalRState.Reconnecting;
            try
            {
                SignalRReconnecting?.Invoke(this, EventArgs.Empty);
            }
            catch { }
        }

        /// <summary>
        /// Called by SignalR client when a reconnect succeeded: the hub is usable again.
        /// </summary>
        private void HubConnectionReconnected()
        {
            // Restores Connected after SignalR's own reconnect. SignalRConnected is not raised in
            // this case.
            this.signalRState = SignalRState.Connected;
        }

        /// <summary>
        /// called by SignalR Client when the connection has closed.  This can be called if a connection fails to start after being created.
        /// 
        /// 5 second back-off to allow the service to really close any signalR connections.
        /// </summary>
        private void HubConnectionClosed()
        {
            // Waits about five seconds in one-second steps. If StopSignalR is called meanwhile,
            // the method returns early and leaves the token and state untouched.
            for (int i = 0; i < 5; i++)
            {
                if (this.stopRequested) return;
                Thread.Sleep(1000);
            }
            // Clearing the token makes the next connection post fresh credentials. Setting
            // Disconnected last lets the monitor start that connection only after the back-off.
            authorization = null;
            this.signalRState = SignalRState.Disconnected;
        }
        #endregion

        #region Private Called Methods

        /// <summary>
        /// For an HttpWebRequest on this client's port whose path, without its leading slash,
        /// begins with either of two configured prefixes, any certificate is accepted. For
        /// everything else, only a certificate with no policy errors is.
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            HttpWebRequest request = sender as HttpWebRequest;
            if (request != null && request.RequestUri.Port == port && request.RequestUri != null)
            {
                // Substring(1) drops the leading slash, so /abc/def is compared as abc/def.
                if (request.RequestUri.LocalPath.Substring(1).StartsWith(ba.bh.h()) || request.RequestUri.LocalPath.Substring(1).StartsWith(ba.bh.BZ()))
                    return true;
            }
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        #endregion

        #region SignalR Call Backs

        /// <summary>
        /// Forwards each pushed batch to the public delegate on SignalR's thread. A throwing
        /// subscriber is silenced, so its exception never reaches the SignalR client.
        /// </summary>
        private void HandleLiveEvents(List<ApiSignalRLiveEvent> events)
        {
            try
            {
                this.OnLiveEvent?.Invoke(events);
            }
            catch { }
        }

        /// <summary>
        /// Same forwarding rule for roll call batches.
        /// </summary>
        private void HandleRollCallEvents(List<ApiSignalRRollCallEvent> events)
        {
            try
            {
                this.OnLiveRollCallEvent?.Invoke(events);
            }
            catch { }
        }

        /// <summary>
        /// Same forwarding rule for door event batches.
        /// </summary>
        private void HandleDoorEvents(List<ApiSignalRDoorEvent> events)
        {
            try
            {
                this.OnLiveDoorEvent?.Invoke(events);
            }
            catch { }
        }

        /// <summary>
        /// Same forwarding rule for door status batches.
        /// </summary>
        private void HandleDoorStatusEvents(List<ApiSignalRDoorStatusEvent> events)
        {
            try
            {
                this.OnLiveDoorStatusEvent?.Invoke(events);
            }
            catch { }
        }

        /// <summary>
        /// Continuation of the hub start. Only a non-faulted start sets Connected and raises
        /// SignalRConnected; after a faulted one, the state stays Connecting until
        /// HubConnectionClosed resets it.
        /// </summary>
        private void HubConnectionStarted(Task task)
        {
            if (!task.IsFaulted)
            {
                this.signalRState = SignalRState.Connected;
                try
                {
                    SignalRConnected?.Invoke(this, EventArgs.Empty);
                }
                catch { }
            }
        }
        #endregion
    }
}
