using UnityEngine;
using LANROTO.PathFinding;

/// <summary>
/// Re-raises path changes as PathUpdate carrying this render info.
/// </summary>
public class PathRenderInfo
{
	public delegate void PathUpdateHandler( PathRenderInfo info );
	
	public event PathUpdateHandler PathUpdate;
	
	private Path _path;
	
	public Color color = Color.red;
	public float thickness = 1f;
	public Vector3 offset = Vector3.zero;
	
	public Path path
	{
		get
		{
			return _path;
		}

		set
		{
			if( _path != null )
			{
				// Unsubscribes from the old path and listens to the new one; the setter raises an
				// update at once.
				_path.Change -= OnPathUpdate;
			}
			
			_path = value;
			
			if( _path != null )
			{
				_path.Change += OnPathUpdate;
			}
			
			OnPathUpdate(_path);
		}
	}

	/// <summary>
	/// Call before dropping this object so the path stops holding its handler.
	/// </summary>
	public void Destroy()
	{
		if(_path != null) 
		{
			_path.Change -= OnPathUpdate;
		}
	}

	private void OnPathUpdate( Path path )
	{
		if(PathUpdate != null)
		{
			PathUpdate(this);
		}
	}
}
