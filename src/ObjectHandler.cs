/// <summary>
/// A handler that gets an object's name; CompilerGenerated.ObjectActionAdapter turns it into an
/// Action&lt;string&gt;.
/// </summary>
public delegate void ObjectHandler(string _name);
