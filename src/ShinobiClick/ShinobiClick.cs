/*
 * Declares the shared enums for click kinds, what is examined, movement directions and window
 * positions; Stay and Seisi equal zero, the default.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ShinobiClick
{
	// クリックの種類
	public enum E_ClickKind
	{
		LeftClick,
		RightClick,
		DoubleClick,
		Drag,
		Nothing
	}

	// 調査対象
	public enum E_KetteiKind
	{
		Seisi = 0,
		mouse,
		joy
	}

	//移動方向
	public enum E_Move
	{
		Stay = 0,
		Down,
		Up,
		Right,
		Left
	}
	// ウィンドウの表示位置
	public enum E_WinPos
	{
		Stay = 0,
		ue,
		migi_ue,
		migi,
		migi_sita,
		sita,
		hidari_sita,
		hidari,
		hidari_ue
	}
}
