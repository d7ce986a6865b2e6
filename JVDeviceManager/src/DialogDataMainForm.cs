namespace JVDeviceManager
{
  /// <summary>
  /// Zusammenfassung für TabPagesMainForm.
  /// </summary>
  public class DialogDataMainForm : DialogData
  {
    #region columns in database record
    public override void InitializeProperties()
    {
    }

    #endregion
  }
}
