using UnityEngine;

/// <summary>
/// What LPSManager asks of a banner, drawn by GUI (BannerOnGUI) or as a 3D plane (LPSBanner).
/// </summary>
public interface ITeldatiaLPSBanner
{
	void OpenBanner();
	void CloseBanner();
	void SetBannerSize(Vector2 iSize);
	Vector2 GetBannerSize();
	void SetPosition(Vector2 iPos);
	void SetTexture(Texture iTexture);
	bool IsOpen();
	void SetBannerURL(string iURL);
	bool IsInit();
}
