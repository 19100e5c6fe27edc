/*
 * Button handlers that hide the object or set its uniform local scale to 5, 1 or 3.
 */
using UnityEngine;

public class Cube_Functions : MonoBehaviour
{
	public void Button_Hide( )
	{		
		this.gameObject.SetActive( false );   
	}

	public void Scale_Up( )
	{		
		this.transform.localScale = new Vector3(5f,5f,5f );   	        
	}
	public void Scale_Down( )
	{		
		this.transform.localScale = new Vector3(1f,1f,1f );   	        
	}
	public void Normal_Scale( )
	{		
		this.transform.localScale = new Vector3(3f,3f,3f );   	        
	}
	
	
}
