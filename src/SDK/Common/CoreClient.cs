/*
 * Declares an internal contract with one parameterless init method.
 */
namespace SDK.Common
{
	internal interface CoreClient{
		void init();
	}

}
