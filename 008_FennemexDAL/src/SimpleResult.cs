/*
 * Pairs one string Key with one string Value as plain mutable properties, without checks.
 */
namespace Fennemex.DAL
{
	public class SimpleResult
	{
		private string _key;

		private string _value;

		public string Key
		{
			get
			{
				return _key;
			}
			set
			{
				_key = value;
			}
		}

		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}
	}
}
