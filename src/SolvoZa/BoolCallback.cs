/*
 * Declares a callback that takes a single bool and returns nothing.
 */
namespace SolvoZa
{
	public delegate void BoolCallback(bool value);
}
