namespace SolvoZa
{
	public delegate void StringCallback(string value);
}
