/*
 * Generic contract for receiving one TData value through SetData.
 */
namespace Telvimex.AccuChekConnect.Presentation
{
	public interface IAcceptData<TData>
	{
		void SetData (TData viewModel);
	}
}
