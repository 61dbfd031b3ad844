/*
 * Data source over the Net2ApiClient REST client, with a multi-factor sign-in. Connect builds the
 * client and checks it by asking for alarm status. RequestMfaChallenge signs in with user name and
 * password and returns the challenge. SubmitChallengeType and SubmitChallengeCode take that
 * challenge's token; the second sends the code and then requests an access token, and VerifyLogin
 * asks for the current user. Query fetches rows as string dictionaries and turns them into a
 * one-table DataSet. Connect and RequestMfaChallenge record failures in LastErrorMessage, but the
 * submit calls have no catch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Net2WebAPI;
using Net2WebAPI.DAOs;

namespace BlobViewer
{
    public class MfaWebClient : DataSourceBase
    {
        private Net2ApiClient restAPIClient;

        public override List<string> GetSystemObjects()
        {
            return base.GetSystemObjects();
        }

        /// <summary>
        /// Translate leaves non-bracketed text alone, so anything else goes to the API exactly as
        /// typed.
        /// </summary>
        public override DataSet Query(string query)
        {
            RequireConnection(restAPIClient);

            return ConvertResultToDataSet(restAPIClient.Query<Dictionary<string, string>>(Translate(query)));
        }

        /// <summary>
        /// The client is built outside the try, so a throwing constructor reaches the caller
        /// instead of LastErrorMessage. The client also stays assigned after a failed check, until
        /// Disconnect clears it.
        /// </summary>
        public bool Connect(string serverName, bool ignoreCertificateErrors = false, int serverPort = 8443)
        {
            Disconnect();
            restAPIClient = new Net2ApiClient(serverName, serverPort, Net2ApiClient.DefaultTimeout, ignoreCertificateErrors);
            try
            {
                // The alarm status call serves as the reachability check. Any exception means not
                // connected, and its message goes to LastErrorMessage.
                return restAPIClient.GetServerAlarmStatus() != null;
            }
            catch (Exception e)
            {
                base.LastErrorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// There are three outcomes: null when Authenticate returns null, an empty challenge after
        /// any exception, or a challenge with Error "200", at least one challenge type and a
        /// non-blank token.
        /// </summary>
        public ApiMFAChallenge RequestMfaChallenge(string username, string password)
        {
            RequireConnection(restAPIClient);

            ApiMFAChallenge challenge;
            try
            {
                challenge = restAPIClient.Authenticate(null, username, password);

                if (challenge != null)
                {
                    // The exception thrown here is caught just below, so rejected credentials take
                    // the same path as a transport failure.
                    if (!"200".Equals(challenge.Error) || challenge.UserChallengeTypes == null || challenge.UserChallengeTypes.Count <= 0 || string.IsNullOrWhiteSpace(challenge.UserChallengeToken))
                    {
                        throw new Exception("Invalid credentials");
                    }
                }
            }
            catch (Exception e)
            {
                // On failure the caller gets an empty challenge rather than an exception. The
                // reason is left in LastErrorMessage.
                challenge = new ApiMFAChallenge();
                base.LastErrorMessage = e.Message;
            }

            return challenge;
        }

        /// <summary>
        /// Takes the token carried in the challenge's UserChallengeToken and the chosen type from
        /// its UserChallengeTypes.
        /// </summary>
        public void SubmitChallengeType(string challengeToken, string challengeType)
        {
            RequireConnection(restAPIClient);

            restAPIClient.RequestMFAChallenge(new ApiMFAChallengeTypeReq()
            {
                ChallengeToken = challengeToken,
                ChallengeType = challengeType,
            });
        }

        public void SubmitChallengeCode(string challengeToken, string code)
        {
            RequireConnection(restAPIClient);

            restAPIClient.SubmitMFACode(new ApiMFAChallengeCodeReq()
            {
                ChallengeToken = challengeToken,
                Code = code
            });

            // Runs only if SubmitMFACode did not throw; the grant type and client id are fixed, so
            // only the token varies between calls.
            restAPIClient.RequestMFAAccessToken(new ApiMFAAccessTokenReq()
            {
                GrantType = "http://net2.paxton.co.uk/net2.mfa",
                ClientID = Net2ApiClient.DefaultClientId,
                ChallengeToken = challengeToken
            });
        }

        /// <summary>
        /// Logout runs before the field is cleared, so if it throws, restAPIClient stays set.
        /// </summary>
        public override void Disconnect()
        {
            if (restAPIClient != null)
            {
                restAPIClient.Logout();
                restAPIClient = null;
            }
        }

        /// <summary>
        /// Asks for the signed-in operator; throws when the sign-in did not succeed.
        /// </summary>
        public void VerifyLogin()
        {
            // Calls the client directly with no RequireConnection, so Connect must have run first.
            restAPIClient.GetCurrentUser();
        }

        /// <summary>
        /// Columns come from the first row's keys, all typed string, with a lowercase first letter
        /// raised, so "userId" becomes "UserId". Null or empty data gives a DataSet holding one
        /// table with no columns.
        /// </summary>
        private DataSet ConvertResultToDataSet(List<Dictionary<string, string>> data)
        {
            DataSet ds = new DataSet();
            DataTable table = new DataTable();
            ds.Tables.Add(table);

            // Create columns
            Type strType = typeof(string);
            if (data != null && data.Count > 0)
            {
                foreach (string column in data[0].Keys)
                {
                    string columnName = column;
                    // An empty key would throw here, since columnName[0] needs at least one
                    // character.
                    if (Char.IsLower(columnName[0]))
                    {
                        // Convert the first character to upper case to match
                        // with the standard DataSet column names
                        columnName = Char.ToUpper(columnName[0]) + columnName.Substring(1);
                    }
                    table.Columns.Add(new DataColumn(columnName, strType));
                }
                foreach (Dictionary<string, string> row in data)
                {
                    // Values are placed by position, not by key, so each dictionary needs the same
                    // keys in the same order as the first. A row with more values than columns
                    // makes Rows.Add throw, and a shorter row leaves its last columns empty.
                    table.Rows.Add(row.Values.ToArray<string>());
                }
            }
            return ds;
        }
    }
}
