/*
 * Wraps one IndonetworkUserData in its data property, which is null until set.
 */
namespace Obsalin
{
	public class IndonetworkUser
	{
		private IndonetworkUserData _data;

		public IndonetworkUserData data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}
	}
}
