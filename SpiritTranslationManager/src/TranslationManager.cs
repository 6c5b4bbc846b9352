using System.Data;

namespace Spirit.TranslationManager
{
  /// <summary>
  /// Types of changes made in the DB
  /// </summary>
  public enum ChangeType
  {
    insert,
    update,
    delete,
  }

  /// <summary>
  /// Delegate to fill DataRow from DB data
  /// </summary>
  /// <param name="data">Data from OLEDB reader</param>
  /// <returns>DataRow filled with proper data</returns>
  public delegate DataRow dlgData2DataRow(params object[] data);
}
