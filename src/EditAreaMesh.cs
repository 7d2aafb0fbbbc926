/*
 * Draws a terrain-following ring around a point to show a skill's range. Start builds a fixed
 * strip of vertex pairs once and adds its own MeshFilter and MeshRenderer. UpdateSkillArea then
 * only moves and recolors those vertices, and HideEditArea turns the renderer off, so Start must
 * run before either of them.
 */
using UnityEngine;

public class EditAreaMesh : MonoBehaviour
{	
	public Material _material;
	
	private Mesh mesh;	
	
	private ClGame game;
	
	private int drawRangeMeshSegment = 36;
	void Start( )
	{
		game = ClGame.Instance();
		InitMesh();
	}
	
	private void InitMesh()
	{
		// 36 segments give 37 vertex pairs (74 vertices) and two triangles per segment (216
		// indices); the last pair returns to the first angle, closing the ring with its own U of
		// 1.
		int vertices_count = (drawRangeMeshSegment+1) * 2;
		int triangles_count = drawRangeMeshSegment * 6;
		
		float vertexTube = 1.0f / (float)drawRangeMeshSegment;
		
		Vector3[] vertices = new Vector3[vertices_count];
		Vector2[] uvs = new Vector2[vertices_count];
		int[] triangles = new int[triangles_count];
		Color[] colors = new Color[vertices_count];
		
		
		int triangle_index = 0;
		for(int i=0; i<=drawRangeMeshSegment; ++i)
		{
			vertices[i*2 + 0] = new Vector3(0, 0, 0);
			vertices[i*2 + 1] = new Vector3(0, 0, 0);
			
			colors[i*2 + 0] = Color.white;
			colors[i*2 + 1] = Color.white;
			
			uvs[i*2 + 0] = new Vector2(vertexTube * i, 0);
			uvs[i*2 + 1] = new Vector2(vertexTube * i, 1);
			
			if(i != drawRangeMeshSegment)
			{	
				triangles[triangle_index + 0] = (i*2 + 1);
				triangles[triangle_index + 1] = (i*2);
				triangles[triangle_index + 2] = (i*2 + 3);
				
				triangles[triangle_index + 3] = (i*2);
				triangles[triangle_index + 4] = (i*2 + 2);
				triangles[triangle_index + 5] = (i*2 + 3);
				
				triangle_index += 6;
			}
		}
		
		mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.colors = colors;
		
		MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();
		MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
		meshRenderer.renderer.material = _material;
		
		meshFilter.mesh = mesh;
	}
	
	
	public void UpdateSkillArea(Vector3 pos, float range, float line_width, Color color)
	{
		renderer.enabled = true;
		
		// The first vertex of each pair sits at radius range minus half the width, and the second
		// at range plus half; for example, range 5 and width 0.2 give radii 4.9 and 5.1.
		Vector2 outer = new Vector2(pos.x, pos.z-range + (line_width*0.5f));
		Vector2 inner = new Vector2(pos.x, pos.z-range - (line_width*0.5f));
		
		Vector2 center = new Vector2(pos.x, pos.z);
		
		Vector3[] vertices = mesh.vertices;
		Color[] colors = mesh.colors;
		
		
		float angle= 0;
		// Despite the name, this value is in degrees, 10 per step, and it is converted with
		// Deg2Rad below.
		float radian_par_angle = 360 / (float)drawRangeMeshSegment;
		
		for( int i=0; i<=drawRangeMeshSegment; ++i)
		{
			
			Vector2 outerRot = ClHelper.RotateByAngleV2D(outer, center, angle*Mathf.Deg2Rad);
			Vector2 innerRot = ClHelper.RotateByAngleV2D(inner, center, angle*Mathf.Deg2Rad);
		
			
			// Each vertex takes the terrain height at its own spot plus 0.1, so the ring follows
			// slopes and stays just above the ground.
			float outer_y = game.GetTerrainHeight(outerRot.x, outerRot.y) + 0.1f;
			float inner_y = game.GetTerrainHeight(innerRot.x, innerRot.y) + 0.1f;
			
			vertices[i*2 + 0] = new Vector3( outerRot.x, outer_y, outerRot.y );
			vertices[i*2 + 1] = new Vector3( innerRot.x, inner_y, innerRot.y );
			
			colors[i*2 + 0] = color;
			colors[i*2 + 1] = color;
			
			angle += radian_par_angle;
		}
		
		mesh.vertices = vertices;
		mesh.colors = colors;
		
		
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
	}
	
	
	public void HideEditArea()
	{
		if(renderer)
		{
			renderer.enabled = false;
		}
	}
}
