/// <summary>
/// One saved power-up: its class name and its constructor's arguments, written through
/// ES3Type_EnhancementSave.
/// </summary>
public class EnhancementSave
{
    public string EnhancementType;
    public object[] SavedParams;
}
