/// <summary>
/// Страницы соц. сетей.
/// </summary>
public enum NetworkType{
	/// <summary>
	/// Undefined is 0, so it is the default. The other members have explicit values.
	/// </summary>
	Undefined	= 0, 
	Facebook	= 1,
	Twitter		= 2,
	Mail		= 3,
	Messenger	= 4
}
