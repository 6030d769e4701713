/*
 * Supplies the iOS Facebook implementation as the IOSFacebook component obtained from the
 * component factory.
 */
namespace Facebook
{
	public class IOSFacebookLoader : FB.CompiledFacebookLoader
	{
		protected override IFacebook fb
		{
			get { return FBComponentFactory.GetComponent<IOSFacebook>(); }
		}
	}
}
