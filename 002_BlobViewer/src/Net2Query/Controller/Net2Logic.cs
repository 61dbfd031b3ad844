/*
 * Routes query text from the viewer to one Net2XS connection held in m_DB. DoQuery tries the exact
 * prefab strings that GetPrefabQueries returns first, then the regular expressions for their
 * numeric forms, and last sends anything else to the SDK as SQL after TranslateQuery. Prefabs with
 * an id placeholder ask for a number through a modal NumberDialog, while a typed form such as
 * [ViewCards(42)] skips the dialog; both end in the same id-taking handler. Connect must come
 * before Authenticate, and Authenticate before any query, because each Net2XS read throws
 * Net2XSException until authentication has succeeded.
 */
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Net2Query.Model;
using Net2Query.View;
using BlobViewer;

namespace Net2Query.Controller
{
	// logic layer for Net2XS
	public class Net2Logic : BaseLogic
	{
		#region SDK queries
		private const string SDK_VIEW_ACCESSLEVELS =
			"[ViewAccessLevels]";
		/// <summary>
		/// Each placeholder string is both a menu entry and an exact switch key; the _RE pattern
		/// beside it accepts the same text with digits in place of the placeholder name, anchored
		/// at both ends so no extra text is allowed.
		/// </summary>
		private const string SDK_VIEW_USER_ACCESSLEVELS_ADVPERM =
			"[ViewUserAccessLevelsAdvancedPermissions(user_id)]";
		private const string SDK_VIEW_USER_ACCESSLEVELS_ADVPERM_RE =
			@"^\[ViewUserAccessLevelsAdvancedPermissions\((\d+)\)\]$";
		private const string SDK_VIEW_USER_INDV_ACCESS_ADVPERM =
			"[ViewUserIndividualAccessAdvancedPermissions(user_id)]";
		private const string SDK_VIEW_USER_INDV_ACCESS_ADVPERM_RE =
			@"^\[ViewUserIndividualAccessAdvancedPermissions\((\d+)\)\]$";
		private const string SDK_VIEW_ACCESSLEVELDETAIL =
			"[ViewAccessLevelDetail(accesslevel_id)]";
		private const string SDK_VIEW_ACCESSLEVELDETAIL_RE =
			@"^\[ViewAccessLevelDetail\((\d+)\)\]$";
		private const string SDK_VIEW_CARDS =
			"[ViewCards(user_id)]";
		private const string SDK_VIEW_CARDS_RE =
			@"^\[ViewCards\((\d+)\)\]$";
		/// <summary>
		/// Card templates and report groups are handled in DoQuery but not added in
		/// GetPrefabQueries, so they run only when typed exactly.
		/// </summary>
		private const string SDK_VIEW_CARDTEMPLATES =
			"[ViewCardTemplates]";
		private const string SDK_VIEW_CARDTYPES =
			"[ViewCardTypes]";
		private const string SDK_VIEW_CUSTOM_DAYS =
			"[ViewCustomDays]";
		private const string SDK_VIEW_CUSTOM_DAY_TYPES =
			"[ViewCustomDayTypes]";
		private const string SDK_VIEW_DEPARTMENTS =
			"[ViewDepartments]";
		private const string SDK_VIEW_DOORS =
			"[ViewDoors]";
		private const string SDK_VIEW_DOORGROUPS =
			"[ViewDoorGroups]";
		private const string SDK_VIEW_IOBOARDS =
			"[ViewIOBoards]";
		private const string SDK_VIEW_IOBOARD_INPUTS =
			"[ViewIOBoardInputs]";
		private const string SDK_VIEW_IOBOARD_OUTPUTS =
			"[ViewIOBoardOutputs]";
		private const string SDK_VIEW_OEMSETTINGS =
			"[ViewOemSettings]";
		private const string SDK_VIEW_REPORTGROUPS =
			"[ViewReportGroups]";
		private const string SDK_VIEW_TIMEZONES =
			"[ViewTimezones]";
		/// <summary>
		/// The bare [ViewTimezones] lists all timezones, while this parenthesised form has its own
		/// key and pattern and shows one timezone's blocks.
		/// </summary>
		private const string SDK_VIEW_TIMEZONES2 =
			"[ViewTimezones(timezone_id)]";
		private const string SDK_VIEW_TIMEZONES2_RE =
			@"^\[ViewTimezones\((\d+)\)\]$";
		private const string SDK_VIEW_USERRECORDS =
			"[ViewUserRecords]";
		private const string SDK_VIEW_AREDOORSSYNCED =
			"[AreDoorsBeingSynced]";
		#endregion

		private Net2XS m_DB;

		/// <summary>
		/// Hides the base property, so this message is seen only through a Net2Logic-typed
		/// reference; with no Net2XS it gives an empty string, and when connected but not
		/// authenticated the getter throws, because GetLastErrorMsg checks authentication first.
		/// </summary>
		public new string LastErrorMessage {
			get {
				if (m_DB == null)
					return "";
				else
					return m_DB.GetLastErrorMsg();
			}
		}

		public override List<string> GetPrefabQueries()
		{
			// Starts from the base list and appends the SDK entries in this order, which is the
			// order the caller receives.
			List<string> queries = base.GetPrefabQueries();
			queries.Add(SDK_VIEW_AREDOORSSYNCED);
			queries.Add(SDK_VIEW_ACCESSLEVELS);
			queries.Add(SDK_VIEW_USER_ACCESSLEVELS_ADVPERM);
			queries.Add(SDK_VIEW_USER_INDV_ACCESS_ADVPERM);
			queries.Add(SDK_VIEW_ACCESSLEVELDETAIL);
			queries.Add(SDK_VIEW_CARDS);
			queries.Add(SDK_VIEW_CARDTYPES);
			queries.Add(SDK_VIEW_CUSTOM_DAYS);
			queries.Add(SDK_VIEW_CUSTOM_DAY_TYPES);
			queries.Add(SDK_VIEW_DEPARTMENTS);
			queries.Add(SDK_VIEW_DOORS);
			queries.Add(SDK_VIEW_DOORGROUPS);
			queries.Add(SDK_VIEW_IOBOARDS);
			queries.Add(SDK_VIEW_IOBOARD_INPUTS);
			queries.Add(SDK_VIEW_IOBOARD_OUTPUTS);
			queries.Add(SDK_VIEW_OEMSETTINGS);
			queries.Add(SDK_VIEW_TIMEZONES);
			queries.Add(SDK_VIEW_TIMEZONES2);
			queries.Add(SDK_VIEW_USERRECORDS);
			return queries;
		}

		public override DataSet DoQuery(string query)
		{
			this.CheckLogic(m_DB);

			// handle special queries
			switch (query) {
				case SDK_VIEW_ACCESSLEVELDETAIL:
					return HandleAccessLevelDetail();
				case SDK_VIEW_ACCESSLEVELS:
					return m_DB.ViewAccessLevels();
				case SDK_VIEW_USER_ACCESSLEVELS_ADVPERM:
					return HandleUserAccessLevelsAdvancedPermissions();
				case SDK_VIEW_USER_INDV_ACCESS_ADVPERM:
					return HandleUserIndividualAccessAdvancedPermissions();
				case SDK_VIEW_AREDOORSSYNCED:
					return HandleAreDoorsBeingSynced();
				case SDK_VIEW_DEPARTMENTS:
					return m_DB.ViewDepartments();
				case SDK_VIEW_CARDS:
					return HandleViewCards();
				case SDK_VIEW_CARDTEMPLATES:
					return m_DB.ViewCardTemplates();
				case SDK_VIEW_CARDTYPES:
					return m_DB.ViewCardTypes();
				case SDK_VIEW_CUSTOM_DAYS:
					return m_DB.ViewCustomDays();
				case SDK_VIEW_CUSTOM_DAY_TYPES:
					return m_DB.ViewCustomDayTypes();
				case SDK_VIEW_DOORS:
					return m_DB.ViewDoors();
				case SDK_VIEW_DOORGROUPS:
					return m_DB.ViewDoorGroups();
				case SDK_VIEW_IOBOARDS:
					return m_DB.ViewIOBoards();
				case SDK_VIEW_IOBOARD_INPUTS:
					return HandleViewIOBoardInputs();
				case SDK_VIEW_IOBOARD_OUTPUTS:
					return HandleViewIOBoardOutputs();
				case SDK_VIEW_OEMSETTINGS:
					return m_DB.ViewOemSettings();
				case SDK_VIEW_REPORTGROUPS:
					return m_DB.ViewReportGroups();
				case SDK_VIEW_TIMEZONES:
					return m_DB.ViewTimezones();
				case SDK_VIEW_TIMEZONES2:
					return HandleViewTimezoneBlocks();
				case SDK_VIEW_USERRECORDS:
					return m_DB.ViewUserRecords();
				default:
					// For [ViewAccessLevelDetail(7)] the pattern captures 7 in group 1 and the
					// handler runs with 7 and no dialog; a digit string too large for int makes
					// int.Parse throw OverflowException.
					if (Regex.IsMatch(query, SDK_VIEW_ACCESSLEVELDETAIL_RE)) {
						Match matches = Regex.Match(query, SDK_VIEW_ACCESSLEVELDETAIL_RE);
						return HandleAccessLevelDetail(int.Parse(matches.Groups[1].Value));
					}
					if (Regex.IsMatch(query, SDK_VIEW_CARDS_RE)) {
						Match matches = Regex.Match(query, SDK_VIEW_CARDS_RE);
						return HandleViewCards(int.Parse(matches.Groups[1].Value));
					}
					if (Regex.IsMatch(query, SDK_VIEW_USER_ACCESSLEVELS_ADVPERM_RE)) {
						Match matches = Regex.Match(query, SDK_VIEW_USER_ACCESSLEVELS_ADVPERM_RE);
						return HandleUserAccessLevelsAdvancedPermissions(int.Parse(matches.Groups[1].Value));
					}
					if (Regex.IsMatch(query, SDK_VIEW_USER_INDV_ACCESS_ADVPERM_RE)) {
						Match matches = Regex.Match(query, SDK_VIEW_USER_INDV_ACCESS_ADVPERM_RE);
						return HandleUserIndividualAccessAdvancedPermissions(int.Parse(matches.Groups[1].Value));
					}
					if (Regex.IsMatch(query, SDK_VIEW_TIMEZONES2_RE)) {
						Match matches = Regex.Match(query, SDK_VIEW_TIMEZONES2_RE);
						return HandleViewTimezoneBlocks(int.Parse(matches.Groups[1].Value));
					}
					// Text that fits neither a key nor a pattern, including a bracketed name with
					// a typo or [ViewIOBoardInputs(3)], goes to the SDK as SQL.
					return m_DB.QueryDb(this.TranslateQuery(query));
			}
		}

		public bool Connect(string host, int port)
		{
			// The earlier Net2XS is released before the new one is made; on a false result the new
			// object still sits in m_DB, and Authenticate on it throws because it is not
			// connected.
			Dispose();
			m_DB = new Net2XS();
			return m_DB.Connect(host, port);
		}

		/// <summary>
		/// Returns false for rejected credentials and throws Net2XSException if Connect has not
		/// succeeded.
		/// </summary>
		public bool Authenticate(int userId, string password)
		{
			this.CheckLogic(m_DB);
			return m_DB.Authenticate(userId, password);
		}

		public Dictionary<int, string> GetOperatorDict()
		{
			// Needs only a connection, not authentication, so it can be called between Connect and
			// Authenticate.
			this.CheckLogic(m_DB);
			return m_DB.GetOperators();
		}

		public override void Dispose()
		{
			if (m_DB != null) {
				m_DB.Dispose();
				m_DB = null;
			}
		}

		#region view instances of prefab queries
		private DataSet HandleAreDoorsBeingSynced()
		{
			this.CheckLogic(m_DB);
			return m_DB.AreDoorsBeingSynced();
		}

		private DataSet HandleAccessLevelDetail()
		{
			// A cancelled dialog gives null instead of a DataSet, as in every dialog-driven
			// handler here, so callers of DoQuery must accept null.
			NumberDialog idForm = new NumberDialog("Enter accesslevel id");
			if (idForm.ShowDialog() != DialogResult.OK) {
				return null;
			}
			return HandleAccessLevelDetail(idForm.Number);
		}

		private DataSet HandleUserAccessLevelsAdvancedPermissions()
		{
			NumberDialog idForm = new NumberDialog("Enter user id");
			if (idForm.ShowDialog() != DialogResult.OK) {
				return null;
			}
			return HandleUserAccessLevelsAdvancedPermissions(idForm.Number);
		}

		private DataSet HandleUserIndividualAccessAdvancedPermissions()
		{
			NumberDialog idForm = new NumberDialog("Enter user id");
			if (idForm.ShowDialog() != DialogResult.OK) {
				return null;
			}
			return HandleUserIndividualAccessAdvancedPermissions(idForm.Number);
		}

		private DataSet HandleAccessLevelDetail(int accessLevelId)
		{
			this.CheckLogic(m_DB);
			return m_DB.ViewAccessLevelDetail(accessLevelId);
		}

		private DataSet HandleUserAccessLevelsAdvancedPermissions(int userId)
		{
			this.CheckLogic(m_DB);
			return m_DB.ViewUserAccessLevelsAdvancedPermissions(userId);
		}

		private DataSet HandleUserIndividualAccessAdvancedPermissions(int userId)
		{
			this.CheckLogic(m_DB);
			return m_DB.ViewUserIndividualAccessAdvancedPermissions(userId);
		}

		private DataSet HandleViewIOBoardInputs()
		{
			// IO board inputs and outputs have no typed-id pattern, so their board id always comes
			// from this dialog.
			NumberDialog idForm = new NumberDialog("Enter board id");
			if (idForm.ShowDialog() != DialogResult.OK) {
				return null;
			}
			return HandleViewIOBoardInputs(idForm.Number);
		}

		private DataSet HandleViewIOBoardInputs(int boardId)
		{
			this.CheckLogic(m_DB);
			return m_DB.ViewIOBoardInputs(boardId);
		}

		private DataSet HandleViewIOBoardOutputs()
		{
			NumberDialog idForm = new NumberDialog("Enter board id");
			if (idForm.ShowDialog() != DialogResult.OK) {
				return null;
			}
			return HandleViewIOBoardOutputs(idForm.Number);
		}

		private DataSet HandleViewIOBoardOutputs(int boardId)
		{
			this.CheckLogic(m_DB);
			return m_DB.ViewIOBoardOutputs(boardId);
		}

		private DataSet HandleViewCards()
		{
			NumberDialog idForm = new NumberDialog("Enter user id");
			if (idForm.ShowDialog() != DialogResult.OK) {
				return null;
			}
			return HandleViewCards(idForm.Number);
		}

		private DataSet HandleViewCards(int userId)
		{
			this.CheckLogic(m_DB);
			return m_DB.ViewCards(userId);
		}

		private DataSet HandleViewTimezoneBlocks()
		{
			// The chosen id reaches the Net2XS overload that returns only the timezone's block
			// table, or null when the server gives no data or fewer than two tables.
			NumberDialog idForm = new NumberDialog("Enter timezone id");
			if (idForm.ShowDialog() != DialogResult.OK) {
				return null;
			}
			return HandleViewTimezoneBlocks(idForm.Number);
		}

		private DataSet HandleViewTimezoneBlocks(int timezoneId)
		{
			this.CheckLogic(m_DB);
			return m_DB.ViewTimezones(timezoneId);
		}
		#endregion


	}
}
