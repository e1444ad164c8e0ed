/// <summary>
/// Six choices: a default, four fixed sizes each named width by height, and SmartBanner.
/// </summary>
public enum TeldatiaBannerType
{
	Default,
	Phone_320x50,
	Pad_468x60,
	Pad_728x90,
	Pad_320x250,
	SmartBanner,
}
