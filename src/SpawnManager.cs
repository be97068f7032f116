/*
 * Fills the level with collectables at Start by placing square clusters and triangular clusters at
 * random spots that do not overlap. validPosition draws rectangles within horizontal bounds and
 * between heights 10 and 80 until one overlaps no earlier one, then records it in squareList.
 * makeSquare and makeTriangle turn that corner point into collectable positions spaced 1.5 units
 * apart.
 */
using UnityEngine;
using System.Collections;

public class SpawnManager : MonoBehaviour {
	
	/// <summary>
	/// Holds every placed cluster rectangle, squares and triangles alike, so later placements avoid
	/// all of them.
	/// </summary>
	private ArrayList squareList;
	private bool overLap;
	private float leftSquareBound;
	private float rightSquareBound;
	private float leftTriangleBound;
	private float rightTriangleBound;
	public float numberOfSquares;
	public float squareSize;
	public float numberOfTriangles;
	public float triangleSize;
	
	public float HalfLevelWidth;
	// Use this for initialization
	void Start () {
		leftSquareBound = -HalfLevelWidth;
		// The right bound reserves room for a width of 1.5 times squareSize. For example, a
		// HalfLevelWidth of 20 and a squareSize of 4 give 14.
		rightSquareBound = (HalfLevelWidth - (squareSize + (squareSize/2)));
		leftTriangleBound = -HalfLevelWidth;
		rightTriangleBound = HalfLevelWidth - (triangleSize + (triangleSize/2));
		overLap = true;
		squareList = new ArrayList ();
		//spawn squares
		for(int index = 0; index < numberOfSquares; index++) 
		{
			//find a valid position
			Rect pos = validPosition(leftSquareBound, rightSquareBound, (squareSize + (squareSize/2)), (squareSize + (squareSize/2)));
			//create a square
			foreach(Vector3 vec in makeSquare(pos.x, pos.y, squareSize))
			{
				GameObject temp = (GameObject)Instantiate(Resources.Load("CannonGame/Prefabs/CannonGame/Collectable"));
				temp.transform.position = vec;
			}
		}
		//spawn triangles
		for(int index = 0; index < numberOfTriangles; index++) 
		{
			// Triangles reserve only 0.75 times triangleSize in height, since their points span
			// half as many rows.
			Rect pos = validPosition(leftTriangleBound, rightTriangleBound, (triangleSize + (triangleSize/2)), ((triangleSize/2) + (triangleSize/4)));
			//create a triangle
			foreach(Vector3 vec in makeTriangle(pos.x, pos.y, triangleSize))
			{
				GameObject temp = (GameObject)Instantiate(Resources.Load("CannonGame/Prefabs/CannonGame/Collectable"));
				temp.transform.position = vec;
			}
		}
	}
	
	private ArrayList makeSquare(float positionX, float positionY, float size) 
	{
		ArrayList allPlaces = new ArrayList ();
		// Points form a grid with a point count equal to the size in each direction; a size of 3
		// gives 9 points.
		for (int xCount=0; xCount < (size); xCount++) 
		{
			for (int yCount=0; yCount < (size); yCount++) 
			{
				allPlaces.Add(new Vector3 (positionX + (1.5f * xCount), positionY + (1.5f * yCount), 0));
			}
		}
		return allPlaces;
	}
	private ArrayList makeTriangle(float positionX, float positionY, float size)
	{
		ArrayList allTriangle = new ArrayList ();
		for (int xCount = 0; xCount < size; xCount++) 
		{
			for (int yCount = 0; yCount < size / 2; yCount++) 
			{
				
				// Columns rise and then fall. For example, a size of 4 gives columns of height 1,
				// 2, 2 and 1, which is 6 points.
				if (yCount < xCount + 1 && xCount < size/2)
				{
					allTriangle.Add(new Vector3 (positionX + (1.5f * xCount), positionY + (1.5f * yCount), 0));
				}
				else if (xCount >= size/2 && yCount < (int)size/2 - ((int)(xCount - (size/2))))
				{
					allTriangle.Add(new Vector3 (positionX + (1.5f * xCount), positionY + (1.5f * yCount), 0));
				}
			}
		}
		return allTriangle;
	}
	private Rect validPosition(float leftBound, float rightBound, float width, float height)
	{
		overLap = true;
		float tempY = 0;
		float tempX = 0;
		// Each try draws a new rectangle and rechecks it against every placed one.
		while (overLap) 
		{
			overLap = false;
			tempX = Random.Range(leftBound, rightBound);
			tempY = Random.Range(10.0f, 80.0f);
			Rect newSquare = new Rect (tempX, tempY, width, height);
			foreach (Rect check in squareList) {
				if (check.Overlaps (newSquare))
				{
					overLap = true;
				}
			}
		}
		Rect goodSquare = new Rect (tempX, tempY, width, height);
		squareList.Add (new Rect (tempX, tempY, width, height));
		return goodSquare;
	}
}
