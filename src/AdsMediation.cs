/// <summary>
/// Ad mediation choices, with admob as the zero default value.
/// </summary>
public enum AdsMediation
{
	admob = 0,
	heyzapp = 1
}
