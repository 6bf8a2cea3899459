/*
 * App intro page kinds, numbered from zero in declaration order.
 */
namespace Telvimex.AccuChekConnect.Presentation.AppIntro
{
	public enum AppIntroPageType
	{
		AutoTxBg = 0,
		DataViewShare,
		BolusAdvisor,
		HelpWithBg,
		Diary
	}
}
