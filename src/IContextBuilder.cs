using System.Collections.Generic;
using System;

/// <summary>
/// Holds a settable map of context requests keyed by type and a settable current context.
/// </summary>
public interface IContextBuilder {
    Dictionary<Type, object> fromContextRequests { get; set; }
    IContext current { get; set; }
}
