// Stand-in for the result types of the OEM client library (see OemClient.cs): each view call's
// result is read through one ...DataSource property, the operator list through UsersDictionary.
// One class, OemResult, holds the rows the stand-in read from its SQLite file for all of them.
using System.Collections.Generic;
using System.Data;

namespace Paxton.Net2.OemClientLibrary
{
	public interface IOperators { Dictionary<int, string> UsersDictionary(); }
	public interface IAccessLevels { DataSet AccessLevelsDataSource { get; } }
	public interface IAccessLevelDetails { DataSet AccessLevelDetailsDataSource { get; } }
	public interface ICardTemplates { DataSet CardTemplatesDataSource { get; } }
	public interface ICardTypes { DataSet CardTypesDataSource { get; } }
	public interface ICustomDays { DataSet CustomDaysDataSource { get; } }
	public interface ICustomDayTypes { DataSet CustomDayTypesDataSource { get; } }
	public interface IDepartments { DataSet DepartmentsDataSource { get; } }
	public interface IDoors { DataSet DoorsDataSource { get; } }
	public interface IDoorGroups { DataSet DoorGroupsDataSource { get; } }
	public interface IIoBoards { DataSet IOBoardsDataSource { get; } }
	public interface IIoBoardInputs { DataSet IoBoardInputsDataSource { get; } }
	public interface IIoBoardOutputs { DataSet IoBoardOutputsDataSource { get; } }
	public interface ITimesheetUsersDetail { DataSet TimesheetUsersDetailDataSource { get; } }
	public interface IReportGroups { DataSet ReportGroupsDataSource { get; } }
	public interface ITimezones { TimezonesSet TimezonesDataSource { get; } }
	public interface IIndividualReaderAreas { DataSet IndividualReaderAreasDataSource { get; } }
	public interface IUsers { DataSet UsersDataSource { get; } }

	public class TimezonesSet : DataSet
	{
	}

	internal class OemResult : IOperators, IAccessLevels, IAccessLevelDetails, ICardTemplates, ICardTypes,
		ICustomDays, ICustomDayTypes, IDepartments, IDoors, IDoorGroups, IIoBoards, IIoBoardInputs,
		IIoBoardOutputs, ITimesheetUsersDetail, IReportGroups, ITimezones, IIndividualReaderAreas, IUsers
	{
		private readonly DataSet ds;

		internal OemResult(DataSet ds)
		{
			this.ds = ds;
		}

		// Operator id and name, the first two columns.
		public Dictionary<int, string> UsersDictionary()
		{
			Dictionary<int, string> users = new Dictionary<int, string>();
			foreach (DataRow row in ds.Tables[0].Rows) {
				users[System.Convert.ToInt32(row[0])] = row[1].ToString();
			}
			return users;
		}

		public DataSet AccessLevelsDataSource => ds;
		public DataSet AccessLevelDetailsDataSource => ds;
		public DataSet CardTemplatesDataSource => ds;
		public DataSet CardTypesDataSource => ds;
		public DataSet CustomDaysDataSource => ds;
		public DataSet CustomDayTypesDataSource => ds;
		public DataSet DepartmentsDataSource => ds;
		public DataSet DoorsDataSource => ds;
		public DataSet DoorGroupsDataSource => ds;
		public DataSet IOBoardsDataSource => ds;
		public DataSet IoBoardInputsDataSource => ds;
		public DataSet IoBoardOutputsDataSource => ds;
		public DataSet TimesheetUsersDetailDataSource => ds;
		public DataSet ReportGroupsDataSource => ds;
		public TimezonesSet TimezonesDataSource => (TimezonesSet)ds;
		public DataSet IndividualReaderAreasDataSource => ds;
		public DataSet UsersDataSource => ds;
	}
}
