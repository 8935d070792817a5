/// <summary>
/// Key names of the Param data table (DRParam) read by the battle forms.
/// </summary>
public static class ParamKeyConst
{
    public const string Revive_Coin = "Revive_Coin";
    public const string Revive_Time = "Revive_Time";
}
