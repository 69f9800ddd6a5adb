/*
 * Base for server endpoints. It holds a path prefix and the ServiceManager, and forwards each HTTP
 * verb to the manager with the prefix and a slash put in front of the subpath.
 */
using System.Collections.Generic;
using BestHTTP;
using Foundation;
using JetBrains.Annotations;
using Proto;
using UnityEngine;

namespace Service {
  public class Service {
    /// <summary>
    /// Prefix for every request of this service, such as "search" for SearchService.
    /// </summary>
    protected string path;
    protected ServiceManager manager;

    public Service(ServiceManager manager, string path) {
      this.path = path;
      this.manager = manager;
    }

    protected Task<S> Get<S>(ServiceManager.Queue queue, string subpath, [CanBeNull] RequestOptions options = null) where S : class {
      return manager.Get<S>(queue, path + "/" + subpath, options);
    }

    /// <summary>
    /// Post, Put and Delete also pass an optional body object; options may be null.
    /// </summary>
    protected Task<S> Post<S>(ServiceManager.Queue queue, string subpath, object parameter = null, RequestOptions options = null) where S : class {
      return manager.Post<S>(queue, path + "/" + subpath, parameter, options);
    }
    
    protected Task<S> Put<S>(ServiceManager.Queue queue, string subpath, object parameter = null, RequestOptions options = null) where S : class {
      return manager.Put<S>(queue, path + "/" + subpath, parameter, options);
    }
    
    protected Task<S> Delete<S>(ServiceManager.Queue queue, string subpath, object parameter = null, RequestOptions options = null) where S : class {
      return manager.Delete<S>(queue, path + "/" + subpath, parameter, options);
    }
  }
}
