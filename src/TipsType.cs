/// <summary>
/// Kinds of in-battle tip; SlashRay_Power pairs with SlashRay as its powered form.
/// </summary>
public enum TipsType
{
    Waringline,
    SlashRay,
    SlashRay_Power,
    DeadDart
}
