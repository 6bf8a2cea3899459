/*
 * Pairs writing an object's state out as a string with restoring its state from such a string.
 */
namespace Telvimex.AccuChekConnect.Presentation
{
	public interface ISerializeState
	{
		string GetSerializedState();

		void DeserializeStateFrom(string serializedState);
	}
}
