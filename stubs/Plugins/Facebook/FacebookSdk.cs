// Stand-in for the Facebook SDK: declarations of the SDK types that src/Facebook names, no members.
namespace Facebook.Unity
{
    public class AccessToken { }

    public class ResultContainer { }

    public interface IFacebookResultHandler { }

    public interface IFacebookCallbackHandler { }
}
