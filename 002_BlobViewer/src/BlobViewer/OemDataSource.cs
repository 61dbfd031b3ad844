/*
 * Data source over an OemSession, where a query is one of the bracketed view names declared here,
 * a base-class bracketed name, or SQL text. Query first compares the text with the view names
 * exactly. Views that need an id or a year open a NumberDialog and use the number entered, while
 * the others call the matching OemSession method. Text that names no view is tried against the
 * typed-number patterns, then passed through Translate to OemSession.QueryDatabase. Connect and
 * Authenticate must both succeed before data calls, because the session refuses them until an
 * operator is signed in.
 */
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using dr;

namespace BlobViewer
{
	public class OemDataSource : DataSourceBase
	{
        /// <summary>
        /// Each name is matched by exact, case-sensitive equality in Query. A word in parentheses
        /// is a placeholder for the dialog, and the matching Pattern constant accepts the same name
        /// with digits in its place.
        /// </summary>
        private const string AccessLevelsView = "[ViewAccessLevels]";
        private const string UserAccessLevelsView = "[ViewUserAccessLevelsAdvancedPermissions(user_id)]";
        /// <summary>
        /// "[ViewUserAccessLevelsAdvancedPermissions(12)]" matches with group 1 = "12". A sign, a
        /// space or a letter inside the parentheses does not match, so such text falls through to
        /// QueryDatabase.
        /// </summary>
        private const string UserAccessLevelsPattern = "^\\[ViewUserAccessLevelsAdvancedPermissions\\((\\d+)\\)\\]$";
        private const string UserIndividualAccessView = "[ViewUserIndividualAccessAdvancedPermissions(user_id)]";
        private const string UserIndividualAccessPattern = "^\\[ViewUserIndividualAccessAdvancedPermissions\\((\\d+)\\)\\]$";
        private const string AccessLevelDetailView = "[ViewAccessLevelDetail(accesslevel_id)]";
        private const string AccessLevelDetailPattern = "^\\[ViewAccessLevelDetail\\((\\d+)\\)\\]$";
        private const string CardsView = "[ViewCards(user_id)]";
        private const string CardsPattern = "^\\[ViewCards\\((\\d+)\\)\\]$";
        private const string CardTemplatesView = "[ViewCardTemplates]";
        private const string CardTypesView = "[ViewCardTypes]";
        private const string CustomDaysView = "[ViewCustomDays]";
        private const string CustomDayTypesView = "[ViewCustomDayTypes]";
        private const string DepartmentsView = "[ViewDepartments]";
        private const string DoorsView = "[ViewDoors]";
        private const string DoorGroupsView = "[ViewDoorGroups]";
        private const string IoBoardsView = "[ViewIOBoards]";
        /// <summary>
        /// These two names carry no placeholder yet still prompt for a board number, and no pattern
        /// lets the number be typed.
        /// </summary>
        private const string IoBoardInputsView = "[ViewIOBoardInputs]";
        private const string IoBoardOutputsView = "[ViewIOBoardOutputs]";
        private const string OemSettingsView = "[ViewOemSettings]";
        private const string ReportGroupsView = "[ViewReportGroups]";
        /// <summary>
        /// No pattern exists for this name either, so "[ViewTimesheetUsersDetail(2020)]" reaches
        /// QueryDatabase unchanged.
        /// </summary>
        private const string TimesheetUsersDetailView = "[ViewTimesheetUsersDetail(year)]";
        private const string TimezonesView = "[ViewTimezones]";
        private const string TimezoneSetView = "[ViewTimezones(timezone_id)]";
        /// <summary>
        /// Requires at least one digit, so "[ViewTimezones]" never matches it and stays with
        /// TimezonesView.
        /// </summary>
        private const string TimezoneSetPattern = "^\\[ViewTimezones\\((\\d+)\\)\\]$";
        private const string UserRecordsView = "[ViewUserRecords]";
        private const string DoorSyncStatusView = "[AreDoorsBeingSynced]";

		/// <summary>
		/// Null until Connect and again after Disconnect; each entry point checks it with
		/// RequireConnection.
		/// </summary>
		private OemSession dataSourceNet2CL;

        /// <summary>
        /// Hides the base property instead of overriding it, so code that holds this object as
        /// DataSourceBase reads the base field, which nothing in this class sets.
        /// </summary>
        public new string LastErrorMessage
        {
            get
            {
                if (dataSourceNet2CL == null)
                {
                    return Strings.b();
                }
                return dataSourceNet2CL.GetLastError();
            }
        }

        /// <summary>
        /// Appends 20 names to the base's five, giving 25. CardTemplatesView and ReportGroupsView
        /// are answered by Query but are not listed, so they are reached only when typed.
        /// </summary>
        public override List<string> GetSystemObjects()
        {
            List<string> queries = base.GetSystemObjects();
            queries.Add(DoorSyncStatusView);
            queries.Add(AccessLevelsView);
            queries.Add(UserAccessLevelsView);
            queries.Add(UserIndividualAccessView);
            queries.Add(AccessLevelDetailView);
            queries.Add(CardsView);
            queries.Add(CardTypesView);
            queries.Add(CustomDaysView);
            queries.Add(CustomDayTypesView);
            queries.Add(DepartmentsView);
            queries.Add(DoorsView);
            queries.Add(DoorGroupsView);
            queries.Add(IoBoardsView);
            queries.Add(IoBoardInputsView);
            queries.Add(IoBoardOutputsView);
            queries.Add(OemSettingsView);
            queries.Add(TimesheetUsersDetailView);
            queries.Add(TimezonesView);
            queries.Add(TimezoneSetView);
            queries.Add(UserRecordsView);
            return queries;
        }

        public override DataSet Query(string query)
        {
            RequireConnection(dataSourceNet2CL);

            // A cancelled dialog makes the Prompt methods return null, and Query passes that null
            // on to its caller.
            switch (query)
            {
                case AccessLevelDetailView:
                    return PromptAccessLevelDetail();
                case AccessLevelsView:
                    return dataSourceNet2CL.GetAccessLevels();
                case UserAccessLevelsView:
                    return PromptUserAccessLevels();
                case UserIndividualAccessView:
                    return PromptUserIndividualAccess();
                case DoorSyncStatusView:
                    return GetDoorSyncStatus();
                case DepartmentsView:
                    return dataSourceNet2CL.GetDepartments();
                case CardsView:
                    return PromptCards();
                case CardTemplatesView:
                    return dataSourceNet2CL.GetCardTemplates();
                case CardTypesView:
                    return dataSourceNet2CL.GetCardTypes();
                case CustomDaysView:
                    return dataSourceNet2CL.GetCustomDays();
                case CustomDayTypesView:
                    return dataSourceNet2CL.GetCustomDayTypes();
                case DoorsView:
                    return dataSourceNet2CL.GetDoors();
                case DoorGroupsView:
                    return dataSourceNet2CL.GetDoorGroups();
                case IoBoardsView:
                    return dataSourceNet2CL.GetIoBoards();
                case IoBoardInputsView:
                    return PromptIoBoardInputs();
                case IoBoardOutputsView:
                    return PromptIoBoardOutputs();
                case OemSettingsView:
                    return dataSourceNet2CL.GetOemSettings();
                case ReportGroupsView:
                    return dataSourceNet2CL.GetReportGroups();
                case TimesheetUsersDetailView:
                    return PromptTimesheetUsersDetail();
                case TimezonesView:
                    return dataSourceNet2CL.GetTimezones();
                case TimezoneSetView:
                    return PromptTimezoneSet();
                case UserRecordsView:
                    return dataSourceNet2CL.GetUserRecords();
            }

            // A typed id replaces the prompt: [ViewCards(42)] calls GetCards(42). More than ten
            // digits makes int.Parse throw OverflowException.
            if (Regex.IsMatch(query, AccessLevelDetailPattern))
            {
                Match m = Regex.Match(query, AccessLevelDetailPattern);
                return GetAccessLevelDetail(int.Parse(m.Groups[1].Value));
            }

            if (Regex.IsMatch(query, CardsPattern))
            {
                Match m = Regex.Match(query, CardsPattern);
                return GetCards(int.Parse(m.Groups[1].Value));
            }

            if (Regex.IsMatch(query, UserAccessLevelsPattern))
            {
                Match m = Regex.Match(query, UserAccessLevelsPattern);
                return GetUserAccessLevels(int.Parse(m.Groups[1].Value));
            }

            if (Regex.IsMatch(query, UserIndividualAccessPattern))
            {
                Match m = Regex.Match(query, UserIndividualAccessPattern);
                return GetUserIndividualAccess(int.Parse(m.Groups[1].Value));
            }

            if (Regex.IsMatch(query, TimezoneSetPattern))
            {
                Match m = Regex.Match(query, TimezoneSetPattern);
                return GetTimezoneSet(int.Parse(m.Groups[1].Value));
            }

            // Base-class names and unmatched bracketed text go through Translate and run as SQL;
            // QueryDatabase throws OemException when the session returns no DataSet.
            return dataSourceNet2CL.QueryDatabase(Translate(query));
        }

        /// <summary>
        /// A new OemSession is made on every call and kept even if its Connect returns false. That
        /// Connect opens the link but signs nobody in, so Authenticate must follow before data
        /// calls.
        /// </summary>
        public bool Connect(string server, int port)
        {
            Disconnect();

            dataSourceNet2CL = new OemSession();

            return dataSourceNet2CL.Connect(server, port);
        }

        /// <summary>
        /// Returns false when the session rejects the credentials. The session stores them even
        /// then, for use when the server reconnects.
        /// </summary>
        public bool Authenticate(int id, string password)
        {
            RequireConnection(dataSourceNet2CL);
            return dataSourceNet2CL.Authenticate(id, password);
        }

        /// <summary>
        /// Works once the link is open, before any operator has signed in, because
        /// OemSession.GetUsers checks only the link flag.
        /// </summary>
        public Dictionary<int, string> GetUsers()
        {
            RequireConnection(dataSourceNet2CL);
            return dataSourceNet2CL.GetUsers();
        }

        /// <summary>
        /// Clears the field after the session's own Disconnect, so RequireConnection throws
        /// ProviderException on the next call.
        /// </summary>
        public override void Disconnect()
        {
            if (dataSourceNet2CL != null)
            {
                dataSourceNet2CL.Disconnect();
                dataSourceNet2CL = null;
            }
        }

        /// <summary>
        /// Are the doors currently being synced with the Net2 server?
        /// </summary>
        private DataSet GetDoorSyncStatus()
        {
            RequireConnection(dataSourceNet2CL);

            return dataSourceNet2CL.GetDoorSyncStatus();
        }

        /// <summary>
        /// Every Prompt method has this shape: the dialog blocks until closed, any result other
        /// than OK returns null, and OK hands dialog.Number to the matching Get method.
        /// </summary>
        private DataSet PromptAccessLevelDetail()
        {
            NumberDialog dialog = new NumberDialog(Strings.dP());

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            return GetAccessLevelDetail(dialog.Number);
        }

        private DataSet PromptUserAccessLevels()
        {
            NumberDialog dialog = new NumberDialog(Strings.dp());

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            return GetUserAccessLevels(dialog.Number);
        }

        private DataSet PromptUserIndividualAccess()
        {
            NumberDialog dialog = new NumberDialog(Strings.dp());

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            return GetUserIndividualAccess(dialog.Number);
        }

        /// <summary>
        /// Each Get wrapper repeats the null check and delegates; the session then throws
        /// OemException from CheckClient if no operator is signed in.
        /// </summary>
        private DataSet GetAccessLevelDetail(int pAccessLevelID)
        {
            RequireConnection(dataSourceNet2CL);

            return dataSourceNet2CL.GetAccessLevelDetail(pAccessLevelID);
        }

        private DataSet GetUserAccessLevels(int pUserID)
        {
            RequireConnection(dataSourceNet2CL);

            return dataSourceNet2CL.GetUserAccessLevels(pUserID);
        }

        private DataSet GetUserIndividualAccess(int pUserID)
        {
            RequireConnection(dataSourceNet2CL);

            return dataSourceNet2CL.GetUserIndividualAccess(pUserID);
        }

        private DataSet PromptIoBoardInputs()
        {
            NumberDialog dialog = new NumberDialog(Strings.dQ());

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            return GetIoBoardInputs(dialog.Number);
        }

        private DataSet GetIoBoardInputs(int pIoBoardID)
        {
            RequireConnection(dataSourceNet2CL);

            return dataSourceNet2CL.GetIoBoardInputs(pIoBoardID);
        }

        private DataSet PromptIoBoardOutputs()
        {
            NumberDialog dialog = new NumberDialog(Strings.dQ());

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            return GetIoBoardOutputs(dialog.Number);
        }

        private DataSet GetIoBoardOutputs(int pIoBoardID)
        {
            RequireConnection(dataSourceNet2CL);

            return dataSourceNet2CL.GetIoBoardOutputs(pIoBoardID);
        }

        private DataSet PromptCards()
        {
            NumberDialog dialog = new NumberDialog(Strings.dp());

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            return GetCards(dialog.Number);
        }

        private DataSet GetCards(int pUserID)
        {
            RequireConnection(dataSourceNet2CL);

            return dataSourceNet2CL.GetCards(pUserID);
        }

        private DataSet PromptTimezoneSet()
        {
            NumberDialog dialog = new NumberDialog(Strings.dq());

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            return GetTimezoneSet(dialog.Number);
        }

        private DataSet GetTimezoneSet(int pTimezoneID)
        {
            RequireConnection(dataSourceNet2CL);

            return dataSourceNet2CL.GetTimezoneSet(pTimezoneID);
        }

        private DataSet PromptTimesheetUsersDetail()
        {
            NumberDialog dialog = new NumberDialog(Strings.dR());

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            return GetTimesheetUsersDetail(dialog.Number);
        }

        /// <summary>
        /// The number from the dialog is passed as the year with no range check here.
        /// </summary>
        private DataSet GetTimesheetUsersDetail(int year)
        {
            RequireConnection(dataSourceNet2CL);

            return dataSourceNet2CL.GetTimesheetUsersDetail(year);
        }
	}
}
