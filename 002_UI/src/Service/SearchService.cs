/*
 * Sends ally and social requests to the server under the "search" path. Each call builds a
 * query-string subpath, joining id lists with ConvertToCSV. It then posts or gets through the
 * Service base on ServiceManager.Queue.None with overrideErrorHandling set, so failures reach the
 * calling code as exceptions instead of the manager's default handling. None of the calls sends a
 * body.
 */
using System.Text;
using Foundation;
using Proto;
using JetBrains.Annotations;

namespace Service
{
  public class SearchService : Service
  {
    /// <summary>
    /// All subpaths here are resolved under "search".
    /// </summary>
    public SearchService([NotNull] ServiceManager manager) : base(manager, "search")
    {
    }
    
    /// <summary>
    /// Ids go into the query string as they are, so ["a","b"] gives "/request?ids=a,b".
    /// </summary>
    public Task<PlayerOrPatch> RequestAllies([NotNull] System.Collections.Generic.IEnumerable<string> playerIds)
    {
      // Every call here uses Queue.None; how that queue orders requests is decided inside
      // ServiceManager.
      ServiceManager.Queue queue = ServiceManager.Queue.None;
			
      string subpath = "/request?ids=" + ConvertToCSV(playerIds);
			
      RequestOptions options = new RequestOptions();
      options.overrideErrorHandling = true;
			
      return Post<PlayerOrPatch>(queue, subpath, null, options);
    }

    public Task<RequestAllyWithCodeResult> RequestAllyWithCode([NotNull] string code)
    {
      ServiceManager.Queue queue = ServiceManager.Queue.None;
			
      string subpath = "/code/request?code="+code;
			
      RequestOptions options = new RequestOptions();
      options.overrideErrorHandling = true;
			
      return Post<RequestAllyWithCodeResult>(queue, subpath, null, options);
    }
    
    public Task<PlayerOrPatch> ApproveAllies([NotNull] System.Collections.Generic.IEnumerable<string> playerIds)
    {
      ServiceManager.Queue queue = ServiceManager.Queue.None;
			
      string subpath = "/approve?ids=" + ConvertToCSV(playerIds);
			
      RequestOptions options = new RequestOptions();
      options.overrideErrorHandling = true;
			
      return Post<PlayerOrPatch>(queue, subpath, null, options);
    }
    
    public Task<PlayerOrPatch> RefuseAllies([NotNull] System.Collections.Generic.IEnumerable<string> playerIds)
    {
      ServiceManager.Queue queue = ServiceManager.Queue.None;
			
      string subpath = "/refuse?ids=" + ConvertToCSV(playerIds);
			
      RequestOptions options = new RequestOptions();
      options.overrideErrorHandling = true;
			
      return Post<PlayerOrPatch>(queue, subpath, null, options);
    }

    public Task<PlayerOrPatch> GiftToAllies([NotNull] System.Collections.Generic.IEnumerable<string> playerIds)
    {
      ServiceManager.Queue queue = ServiceManager.Queue.None;

      string subpath = "/gift?ids=" + ConvertToCSV(playerIds);

      RequestOptions options = new RequestOptions();
      options.overrideErrorHandling = true;

      return Post<PlayerOrPatch>(queue, subpath, null, options);
    }

    public Task<PlayerOrPatch> UpdateFacebookInfo(string token)
    {
      ServiceManager.Queue queue = ServiceManager.Queue.None;
			
      // The Facebook token travels in the query string, as it does for invites alongside the
      // joined ids.
      string subpath = "/facebook?token="+token;
			
      RequestOptions options = new RequestOptions();
      options.overrideErrorHandling = true;
			
      return Post<PlayerOrPatch>(queue, subpath, null, options);
    }

    public Task<PlayerOrPatch> InvitedFacebookAllies(string token, System.Collections.Generic.IEnumerable<string> facebookUserIds)
    {
      ServiceManager.Queue queue = ServiceManager.Queue.None;
			
      string subpath = "/invited/facebook?token="+token+"&ids=" + ConvertToCSV(facebookUserIds);
			
      RequestOptions options = new RequestOptions();
      options.overrideErrorHandling = true;
			
      return Post<PlayerOrPatch>(queue, subpath, null, options);
    }

    /// <summary>
    /// Both top lists are plain GETs returning an AllyList, with the same caller-side error
    /// handling as the posts.
    /// </summary>
    public Task<AllyList> FindTopRated()
    {
      return Get<AllyList>(ServiceManager.Queue.None, "/rated", new RequestOptions {overrideErrorHandling = true});
    }

    public Task<AllyList> FindTopRanked()
    {
      return Get<AllyList>(ServiceManager.Queue.None, "/ranked", new RequestOptions { overrideErrorHandling = true });
    }
    
    #region Private Methods
    /// <summary>
    /// Joins ids with commas, adding one only before each id after the first: ["a","b","c"] gives
    /// "a,b,c", one id gives just that id, and an empty sequence gives an empty string.
    /// </summary>
    string ConvertToCSV(System.Collections.Generic.IEnumerable<string> ids)
    {
      StringBuilder sb = new StringBuilder();

      foreach(string id in ids) {
        if(sb.Length > 0) {
          sb.Append(",");
        }
			
        sb.Append(id);
      }

      return sb.ToString();
    }
    #endregion
  }
}
