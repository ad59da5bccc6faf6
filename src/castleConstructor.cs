/*
 * Builds a procedural castle as a grid of wall cells and instantiates prefab pieces for it.
 * NewConstruct runs from Start when autoConstruct is set. It seeds Random and lays a wall lattice
 * over blocks of minRoomWidth by minRoomHeight cells. It then groups blocks into rooms, picks
 * doors on the walls between rooms, clears walls inside each room, spawns room shadows and places
 * the wall, door and torch objects. Every helper reads or writes the shared walls and doors
 * arrays, so they must be allocated before the helpers run. Construct is a second path that chains
 * castleRoom rectangles into the same arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




public class castleConstructor : MonoBehaviour
{
    /// <summary>
    /// Wall piece prefabs; GetWall picks one from the wall neighbours of a cell, and def is used
    /// for a wall with none.
    /// </summary>
    public GameObject hor, ver;
    public GameObject upRight, upLeft, downLeft, downRight;
    public GameObject rightT, upT, leftT, downT;
    public GameObject cross, def;
    /// <summary>
    /// BuildWalls uses doorVer when the cell above the door is a wall and doorHor otherwise.
    /// </summary>
    public GameObject doorHor, doorVer;
    /// <summary>
    /// Prefab carrying a roomShadow component, spawned once per room block.
    /// </summary>
    public GameObject rShadow;

    /// <summary>
    /// World size of one wall cell, x across and y up; a cell's position is origin plus its index
    /// times this.
    /// </summary>
    public Vector2 wallDim = new Vector2(18, 32);

    /// <summary>
    /// A value of 0 is replaced in Start; any other value makes NewConstruct rebuild the same
    /// layout.
    /// </summary>
    public int seed;

    /// <summary>
    /// Allocated and filled by ResetCanvas and Construct; NewConstruct does not use it.
    /// </summary>
    private int[,] canvas;

    /// <summary>
    /// Per-cell flags indexed [x, y] over width by height cells. BuildWalls only looks at doors
    /// where walls is set, so a cell shows a door only if it is also a wall.
    /// </summary>
    private bool[,] walls;
    private bool[,] doors;
    private castleRoom[] rooms;
    private Vector2 origin;

    /// <summary>
    /// Bounding box of the chained rooms in Construct; these start at 0, are only widened there and
    /// are not reset before it.
    /// </summary>
    private int newMinX, newMaxX, newMaxY;

    
    /// <summary>
    /// Grid size in wall cells. Construct overwrites width and height with values derived from its
    /// room chain.
    /// </summary>
    public int width = 31;
    public int height = 15;

    public Color roomShadowColor = Color.black;

    /// <summary>
    /// Length of the room chain built by Construct.
    /// </summary>
    public int roomsToMake = 4;

    public bool autoConstruct = true;

    
    /// <summary>
    /// In NewConstruct, minRoomWidth and minRoomHeight are the block size in cells: the lattice
    /// spacing and the unit rooms are made of. The max values only bound room sizes in Construct.
    /// </summary>
    public int minRoomWidth = 3;
    public int minRoomHeight = 2;
    public int maxRoomWidth = 20;
    public int maxRoomHeight = 10;

    private void Start()
    {
        // Keeps the loading screen from fading until NewConstruct allows it again at its end.
        loadingScreen.AllowToFade(false);

        if (seed == 0)
        {
            // Only the millisecond part of the clock is used, so the seed here is 0 to 999, and a
            // reading of 0 leaves it at 0.
            seed = System.DateTime.Now.Millisecond;
        }

        if (autoConstruct)
        {
            NewConstruct();

            // Runs after NewConstruct, so the wall objects already exist. The area starts width *
            // wallDim.x left and height * wallDim.y below world zero (plus a half-cell offset) and
            // spans twice that. It therefore covers the centred castle with a margin.
            Gridmap.inst.CreateFromColliderTest(new Vector2(0, 4) + wallDim / 2 - new Vector2(width * wallDim.x, height * wallDim.y), width * wallDim.x * 2, height * wallDim.y * 2, abilityPrefabs.inst.obstMask);
        }
    }



    /// <summary>
    /// Runs NewConstruct, then yields one frame.
    /// </summary>
    IEnumerator NewConstructCoroutine()
    {
        NewConstruct();
        yield return null;
    }


    private void NewConstruct()
    {
        // Seeding first makes every Random call below, and so the whole layout, repeat for the
        // same seed.
        Random.InitState(seed);

        // Fresh arrays, so every cell starts with no wall and no door.
        walls = new bool[width, height];
        doors = new bool[width, height];

        //Build grid

        for (int i = 0; i < width; i += minRoomWidth)
        {
            for (int j = 0; j < height; j++)
            {
                walls[i, j] = true;
            }
        }
        // Together with the loop above this draws a wall on every block boundary, so every block
        // starts as a closed cell; e.g. width 31 and minRoomWidth 3 put walls at columns 0, 3,
        // ..., 30.
        for (int j = 0; j < height; j += minRoomHeight)
        {
            for (int i = 0; i < width; i++)
            {
                walls[i, j] = true;
            }
        }

        // Places cell (0, 0) so the grid is centred on world zero; width 31, height 15 and wallDim
        // (18, 32) give (-279, -240).
        origin = new Vector2(-width * wallDim.x / 2, -height * wallDim.y / 2);

        // Block counts round down; e.g. 31 / 3 = 10 columns and 15 / 2 = 7 rows, so wall cells
        // past the last whole block belong to no room.
        int rNumW = width / minRoomWidth;
        int rNumH = height / minRoomHeight;

        // Room id per block; -1 marks a block no room has claimed yet.
        int[,] RoomsCanvas = new int[rNumW, rNumH];

        for (int i = 0; i < rNumW; i++)
        {
            for (int j = 0; j < rNumH; j++)
            {
                RoomsCanvas[i, j] = -1;
            }
        }

        // The first room starts at a random block, and later rooms start where GetEmptySpace
        // points. The integer upper bound of Random.Range is exclusive, so with 10 by 7 blocks
        // this gives x 0 to 6 and y 0 to 3.
        Coord2 emptySpace = new Coord2(Random.Range(0, rNumW - 3), Random.Range(0, rNumH - 3));

        int numRooms = 0;


        // The loop only ends when GetEmptySpace finds no -1 block, so on exit every block carries
        // a room id from 0 to numRooms - 1.
        while (emptySpace != null)
        {
            int sX = emptySpace.x;
            int sY = emptySpace.y;

            // Limits the room to 4 blocks or to the blocks left before the grid edge, whichever is
            // smaller.
            int maxWidth = rNumW - emptySpace.x;
            int maxHeight = rNumH - emptySpace.y;
            if (maxWidth > 4)
            {
                maxWidth = 4;
            }
            if (maxHeight > 4)
            {
                maxHeight = 4;
            }

            // Inside this loop, height and width are local block counts that hide the fields of
            // the same names. Because the upper bound is exclusive, a size capped at 4 comes out
            // as 1 to 3 blocks.
            int height = Random.Range(1, maxHeight);

            int width;
            // A one-block-high room is drawn at least two blocks wide when a column exists to its
            // right.
            if (height == 1 && sX < rNumW - 1)
            {
                width = Random.Range(2, maxWidth);
            }
            else
            {
                width = Random.Range(1, maxWidth);
            }




            // Writes the id over every block in the rectangle, including blocks an earlier room
            // already held.
            for (int i = sX; i < sX + width; i++)
            {
                for (int j = sY; j < sY + height; j++)
                {
                    RoomsCanvas[i, j] = numRooms;
                }
            }

            numRooms++;
            // GetEmptySpace scans column by column, so the next room starts at the lowest free
            // block of the leftmost column that still has one.
            emptySpace = GetEmptySpace(RoomsCanvas, rNumW, rNumH);
        }


        //Building Doors

        int[,] doorArray = new int[numRooms * numRooms * numRooms, 4];
        // doorArray holds one row per door: the two room ids it joins, then its cell x and y.
        // numValues counts the rows in use, and numRooms cubed rows is the capacity.
        int numValues = 0;

        // Scans the horizontal wall rows (every minRoomHeight-th row). Columns that are multiples
        // of minRoomWidth are junctions and never get a door. AdjacentDoor keeps new doors out of
        // the 3 by 3 area around an existing one.
        for (int i = 1; i < width; i++)
        {
            for (int j = 0; j < height; j += minRoomHeight)
            {

                if (i % minRoomWidth != 0 && !AdjacentDoor(i, j))
                {
                    // r1 is the block above the wall and r2 the block below it; with 3 by 2
                    // blocks, cell (4, 2) compares blocks (1, 1) and (1, 0).
                    int r1 = GetRoom(RoomsCanvas, i, j + 1);
                    int r2 = GetRoom(RoomsCanvas, i, j - 1);

                    // A wall with the grid edge on one side gets a door with 15% chance per cell,
                    // and these doors have no per-room limit.
                    if (r2 == -1 || r1 == -1)
                    {
                        if (Random.value < 0.15f)
                        {
                            doors[i, j] = true;
                            doorArray[numValues, 0] = r1;
                            doorArray[numValues, 1] = r2;
                            doorArray[numValues, 2] = i;
                            doorArray[numValues, 3] = j;
                            numValues++;
                        }
                    }
                    else
                    {
                        // Each unordered pair of rooms keeps one door. The first candidate gets
                        // it, and each later candidate moves it here with 50% chance, clearing the
                        // old door cell and overwriting its row. When r1 equals r2, a room's inner
                        // wall can take a door cell too; that wall is cleared later, and
                        // BuildWalls skips cells without a wall.
                        int index = CheckDoorArray(doorArray, numValues, r1, r2);
                        if (index == -1)
                        {
                            doors[i, j] = true;
                            doorArray[numValues, 0] = r1;
                            doorArray[numValues, 1] = r2;
                            doorArray[numValues, 2] = i;
                            doorArray[numValues, 3] = j;
                            numValues++;
                        }
                        else
                        {
                            if (Random.value < 0.5f)
                            {
                                doors[doorArray[index, 2], doorArray[index, 3]] = false;
                                doors[i, j] = true;


                                doorArray[index, 0] = r1;
                                doorArray[index, 1] = r2;
                                doorArray[index, 2] = i;
                                doorArray[index, 3] = j;


                            }
                        }
                    }
                }
            }
        }


        // Same selection for the vertical wall columns: rows that are multiples of minRoomHeight
        // are skipped, r1 is the block to the right and r2 the one to the left. doorArray and
        // numValues carry over from the horizontal pass, so a pair's door can move from a
        // horizontal wall to a vertical one.
        for (int i = 0; i < width; i += minRoomWidth)
        {
            for (int j = 1; j < height; j++)
            {

                if (j % minRoomHeight != 0 && !AdjacentDoor(i, j))
                {
                    int r1 = GetRoom(RoomsCanvas, i + 1, j);
                    int r2 = GetRoom(RoomsCanvas, i - 1, j);



                    if (r2 == -1 || r1 == -1)
                    {
                        if (Random.value < 0.15f)
                        {
                            doors[i, j] = true;
                            doorArray[numValues, 0] = r1;
                            doorArray[numValues, 1] = r2;
                            doorArray[numValues, 2] = i;
                            doorArray[numValues, 3] = j;
                            numValues++;
                        }
                    }
                    else
                    {
                        int index = CheckDoorArray(doorArray, numValues, r1, r2);
                        if (index == -1)
                        {
                            doors[i, j] = true;
                            doorArray[numValues, 0] = r1;
                            doorArray[numValues, 1] = r2;
                            doorArray[numValues, 2] = i;
                            doorArray[numValues, 3] = j;
                            numValues++;
                        }
                        else
                        {
                            if (Random.value < 0.5f)
                            {
                                doors[doorArray[index, 2], doorArray[index, 3]] = false;
                                doors[i, j] = true;


                                doorArray[index, 0] = r1;
                                doorArray[index, 1] = r2;
                                doorArray[index, 2] = i;
                                doorArray[index, 3] = j;


                            }
                        }
                    }
                }
            }
        }

        // Clear Walls
        for (int i = 0; i < rNumW; i++)
        {
            for (int j = 0; j < rNumH; j++)
            {
                if (RoomsCanvas[i, j] != -2)
                {

                    // Merges blocks of the same room: dir 2 clears the wall shared with the block
                    // to the left, and dir 3 the one shared with the block below. For a room on
                    // blocks (0, 0) and (1, 0) with 3 by 2 blocks, wall cell (3, 1) is cleared.
                    if (i > 0 && RoomsCanvas[i - 1, j] == RoomsCanvas[i, j])
                    {
                        ClearWalls(2, i, j);
                    }
                    if (j > 0 && RoomsCanvas[i, j - 1] == RoomsCanvas[i, j])
                    {
                        ClearWalls(3, i, j);
                    }
                    // The lattice point at the block's lower-left corner is cleared only when all
                    // four blocks around it belong to the room. A wall end therefore stays
                    // wherever any side still has a wall.
                    if (i > 0 && j > 0 && RoomsCanvas[i, j - 1] == RoomsCanvas[i, j] && RoomsCanvas[i - 1, j - 1] == RoomsCanvas[i, j] && RoomsCanvas[i - 1, j] == RoomsCanvas[i, j])
                    {
                        ClearWalls(4, i, j);
                    }
                }



                // For an unclaimed block, clears its sides that lie on the grid border, and the
                // border corners next to other unclaimed blocks.
                if (RoomsCanvas[i, j] == -1)
                {
                    if (i == 0)
                    {
                        ClearWalls(2, i, j);
                        if (j == 0 || RoomsCanvas[i, j - 1] == -1)
                        {
                            ClearWalls(4, i, j);
                        }
                    }
                    if (j == 0)
                    {
                        ClearWalls(3, i, j);
                        if (i == rNumW - 1 || RoomsCanvas[i + 1, j] == -1)
                        {
                            ClearWalls(5, i, j);
                        }
                    }
                    if (i == rNumW - 1)
                    {
                        ClearWalls(0, i, j);
                        if (j == rNumH - 1 || RoomsCanvas[i, j + 1] == -1)
                        {
                            ClearWalls(6, i, j);
                        }
                    }
                    if (j == rNumH - 1)
                    {
                        ClearWalls(1, i, j);
                        if (i == 0 || RoomsCanvas[i - 1, j] == -1)
                        {
                            ClearWalls(7, i, j);
                        }
                    }
                }
            }
        }


        //Build room shadows.
        for (int i = 0; i < numRooms; i++)
        {
            // One call per room id; each call spawns a shadow for every block of that room.
            BuildRoomShadow(i, RoomsCanvas);
        }


        // Building Walls
        BuildWalls(width, height);

        // Lets the loading screen fade now that the castle objects have been created.
        loadingScreen.AllowToFade(true);
    }



    /// <summary>
    /// True when any door lies in the 3 by 3 cells around (x, y), the cell itself included; cells
    /// past the grid edge are skipped. The door passes use this so that no two doors touch, even
    /// diagonally.
    /// </summary>
    public bool AdjacentDoor(int x, int y)
    {
        if (x > 0)
        {
            if (y > 0)
            {
                if (doors[x - 1, y - 1])
                {
                    return true;
                }
            }
            if (doors[x - 1, y])
            {
                return true;
            }
            if (y < height - 1)
            {
                if (doors[x - 1, y + 1])
                {
                    return true;
                }
            }
        }


        if (y > 0)
        {
            if (doors[x, y - 1])
            {
                return true;
            }

        }
        if (doors[x, y])
        {
            return true;
        }
        if (y < height - 1)
        {
            if (doors[x, y + 1])
            {
                return true;
            }
        }

        if (x < width - 1)
        {
            if (y > 0)
            {
                if (doors[x + 1, y - 1])
                {
                    return true;
                }
            }
            if (doors[x + 1, y])
            {
                return true;
            }
            if (y < height - 1)
            {
                if (doors[x + 1, y + 1])
                {
                    return true;
                }
            }
        }

        return false;
    }




    /// <summary>
    /// Same block scan and open-side test as BuildRoomShadow, but each block of the room goes to
    /// roomFurnisher with its anchor position, closed sides and cell sizes.
    /// </summary>
    public void FurnishRoom(int roomIndex, int[,] rc)
    {
        for (int i = 0; i < width / minRoomWidth; i++)
        {
            for (int j = 0; j < height / minRoomHeight; j++)
            {
                if (rc[i, j] == roomIndex)
                {
                    bool[] closed = new bool[3];

                    if (GetRoomBaseArray(rc, i + 1, j) != roomIndex)
                    {
                        closed[0] = true;
                    }
                    if (GetRoomBaseArray(rc, i, j + 1) != roomIndex)
                    {
                        closed[1] = true;
                    }
                    if (GetRoomBaseArray(rc, i - 1, j) != roomIndex)
                    {
                        closed[2] = true;
                    }


                    roomFurnisher.inst.FurnishRoom(new Vector2(origin.x + minRoomWidth * i * 18, origin.y + minRoomHeight * j * 32 + 44), closed, minRoomWidth, minRoomHeight, wallDim.x, wallDim.y);


                }

            }
        }
    }




    /// <summary>
    /// Spawns one shadow object per block of the room. closed marks the right, upper and left sides
    /// where the neighbouring block belongs to another room or lies off the grid. The lower side is
    /// not tracked.
    /// </summary>
    public void BuildRoomShadow(int roomIndex, int[,] rc)
    {
        for (int i = 0; i < width / minRoomWidth; i++)
        {
            for (int j = 0; j < height / minRoomHeight; j++)
            {
                if (rc[i, j] == roomIndex)
                {

                    bool[] closed = new bool[3];

                    if (GetRoomBaseArray(rc, i + 1, j) != roomIndex)
                    {
                        closed[0] = true;
                    }
                    if (GetRoomBaseArray(rc, i, j + 1) != roomIndex)
                    {
                        closed[1] = true;
                    }
                    if (GetRoomBaseArray(rc, i - 1, j) != roomIndex)
                    {
                        closed[2] = true;
                    }

                    roomShadow shadow = Instantiate(rShadow).GetComponent<roomShadow>();



                    // Block anchor in world units, using 18 and 32 per cell plus 44 upward; with 3
                    // by 2 blocks, block (1, 1) sits at origin + (54, 108). The z of -85 is fixed.
                    shadow.transform.position = new Vector3(origin.x + minRoomWidth * i * 18, origin.y + minRoomHeight * j * 32 + 44, -85);

                    shadow.closed = closed;
                    shadow.shadow = roomShadowColor;





                    shadow.roomID = roomIndex;
                    shadow.width = minRoomWidth;
                    shadow.height = minRoomHeight;

                    // Parented to the castle, so it moves and is destroyed with it.
                    shadow.transform.parent = transform;
                }
            }
        }


    }



    /// <summary>
    /// Maps a wall-cell coordinate to the room id of its block, or -1 outside the block grid. Cells
    /// of a partial block past the last whole one also give -1; for example, column 30 with width
    /// 31 and block width 3 maps to block 10, which is out of range.
    /// </summary>
    public int GetRoom(int[,] rc, int x, int y)
    {
        x = x < 0 ? -1 : x / minRoomWidth;
        y = y < 0 ? -1 : y / minRoomHeight;
        // A coordinate of -1 divides to 0 in C#, so negative coordinates are kept negative and
        // read as outside the grid.
        if (x < 0 || x >= width / minRoomWidth || y < 0 || y >= height / minRoomHeight)
        {
            return -1;
        }
        else
        {
            return rc[x, y];
        }
    }

    /// <summary>
    /// Same bounds check as GetRoom, but x and y are already block indices.
    /// </summary>
    public int GetRoomBaseArray(int[,] rc, int x, int y)
    {
        if (x < 0 || x >= width / minRoomWidth || y < 0 || y >= height / minRoomHeight)
        {
            return -1;
        }
        else
        {
            return rc[x, y];
        }
    }



    /// <summary>
    /// Linear search of the first numValues rows for the pair in either order; returns the row
    /// index, or -1 if none matches.
    /// </summary>
    public int CheckDoorArray(int[,] doorArray, int numValues, int room1, int room2)
    {
        for (int i = 0; i < numValues; i++)
        {
            if ((doorArray[i, 0] == room1 && doorArray[i, 1] == room2) || (doorArray[i, 1] == room1 && doorArray[i, 0] == room2))
            {
                return i;
            }
        }
        return -1;
    }



    /// <summary>
    /// width and height here are the block counts passed in and hide the fields. Returning null
    /// when every block is claimed ends the room loop in NewConstruct.
    /// </summary>
    private Coord2 GetEmptySpace(int[,] rc, int width, int height)
    {
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                if (rc[i, j] == -1)
                {
                    return new Coord2(i, j);
                }
            }
        }
        return null;
    }



    /// <summary>
    /// Clears walls on one side of block (roomX, roomY). For dir 0 to 3 (right, upper, left, lower
    /// side), the run starts one cell past the block's corner and clears the side length minus one
    /// cells, so the lattice points at both ends stay. For dir 4 to 7, only the lower-left,
    /// lower-right, upper-right or upper-left lattice point is cleared, and their maxRes of 0 skips
    /// the loop.
    /// </summary>
    private void ClearWalls(int dir, int roomX, int roomY)
    {
        int x = roomX * minRoomWidth;
        int y = roomY * minRoomHeight;

        //clear walls is a ray cast
        int dirX = 0;
        int dirY = 0;
        int maxRes = 0;

        if (dir == 0)
        {
            x += minRoomWidth;
            y += 1;

            dirX = 0;
            dirY = 1;
            maxRes = minRoomHeight;
        }
        else if (dir == 1)
        {
            y += minRoomHeight;
            x += 1;
            dirX = 1;
            dirY = 0;
            maxRes = minRoomWidth;
        }
        else if (dir == 2)
        {
            dirX = 0;
            dirY = 1;

            y += 1;

            maxRes = minRoomHeight;
        }
        else if (dir == 3)
        {
            dirX = 1;
            dirY = 0;

            x += 1;

            maxRes = minRoomWidth;
        }
        else if (dir == 4)
        {
            walls[x, y] = false;
        }
        else if (dir == 5)
        {
            walls[x + minRoomWidth, y] = false;
        }
        else if (dir == 6)
        {
            walls[x + minRoomWidth, y + minRoomHeight] = false;
        }
        else if (dir == 7)
        {
            walls[x, y + minRoomHeight] = false;
        }

        // With 3 by 2 blocks, dir 3 on block (1, 0) starts at (4, 0) and clears (4, 0) and (5, 0),
        // leaving the lattice points (3, 0) and (6, 0).
        for (int i = 0; i < maxRes - 1; i++)
        {
            walls[x, y] = false;
            x += dirX;
            y += dirY;
        }
    }



    /// <summary>
    /// Instantiates one object per wall cell within the given size: a wall piece shaped by its
    /// neighbours, or a door where doors is set.
    /// </summary>
    private void BuildWalls(int newWidth, int newHeight)
    {
        for (int i = 0; i < newWidth; i++)
        {
            for (int j = 0; j < newHeight; j++)
            {
                if (walls[i, j])
                {
                    if (!doors[i, j])
                    {
                        GameObject wall = Instantiate(GetWall(i, j));

                        wall.transform.position = origin + new Vector2(wallDim.x * i, wallDim.y * j);

                        wall.transform.parent = transform;
                    }
                    else
                    {
                        // A wall above the door means the door sits in a vertical wall run, so
                        // doorVer is used with torches above and below. Otherwise doorHor is used
                        // with torches left and right. A door in the top row is always horizontal.
                        GameObject doorPrefab = doorHor;
                        if (j < height - 1)
                        {
                            if (walls[i, j + 1])
                            {
                                doorPrefab = doorVer;
                                PlaceDoorTorches(i, j, false);
                            }
                            else
                            {
                                PlaceDoorTorches(i, j, true);
                            }
                        }
                        else
                        {
                            PlaceDoorTorches(i, j, true);
                        }

                        GameObject door = Instantiate(doorPrefab);

                        door.transform.position = origin + new Vector2(wallDim.x * i, wallDim.y * j);


                        // Destroys objects tagged prop on obstMask within a 36 by 36 box around
                        // the door, so none overlap the doorway.
                        Collider2D[] cColliders = Physics2D.OverlapAreaAll((Vector2)door.transform.position - new Vector2(18, 18), (Vector2)door.transform.position + new Vector2(18, 18), (int)abilityPrefabs.inst.obstMask);

                        for (int k = 0; k < cColliders.Length; k++)
                        {
                            if (cColliders[k].gameObject.tag == "prop")
                            {
                                Destroy(cColliders[k].gameObject);
                            }
                        }




                        door.transform.parent = transform;
                    }
                }
            }
        }

    }


    /// <summary>
    /// World position of cell (x, y), using the same formula as BuildWalls.
    /// </summary>
    private Vector2 CordToVector(int x, int y)
    {
        return origin + new Vector2(wallDim.x * x, wallDim.y * y);
    }


    /// <summary>
    /// For a horizontal door, a torch goes on each side neighbour that is a plain wall with no wall
    /// below it. For a vertical door, the wall cells above and below it get a torch on each side
    /// that has no wall next to it. The right-hand torch is mirrored by a -1 x scale.
    /// </summary>
    private void PlaceDoorTorches(int x, int y, bool horizontal)
    {
        if (horizontal)
        {
            if (x > 0)
            {
                if (walls[x - 1, y])
                {
                    if (y == 0 || !walls[x - 1, y - 1])
                    {
                        if (!doors[x - 1, y])
                        {
                            GameObject torch = Instantiate(roomFurnisher.inst.horTorch);
                            // Placed 10 units above the neighbour cell and 20 units toward
                            // negative z.
                            torch.transform.position = (Vector3)CordToVector(x - 1, y) + new Vector3(0, 10, -20);
                            torch.transform.parent = transform;
                        }

                    }
                }
            }
            if (x < width - 1)
            {
                if (walls[x + 1, y])
                {
                    if (y == 0 || !walls[x + 1, y - 1])
                    {
                        if (!doors[x + 1, y])
                        {
                            GameObject torch = Instantiate(roomFurnisher.inst.horTorch);
                            torch.transform.position = (Vector3)CordToVector(x + 1, y) + new Vector3(0, 10, -20);
                            torch.transform.parent = transform;
                        }

                    }
                }
            }
        }
        else
        {
            if (y > 0)
            {
                if (walls[x, y - 1])
                {
                    if (!doors[x, y - 1])
                    {
                        if (x == 0 || !walls[x - 1, y - 1])
                        {

                            GameObject torch = Instantiate(roomFurnisher.inst.verTorch);
                            torch.transform.position = (Vector3)CordToVector(x, y - 1) + new Vector3(-11, 20, -20);
                        }
                        if (x == width - 1 || !walls[x + 1, y - 1])
                        {
                            GameObject torch = Instantiate(roomFurnisher.inst.verTorch);
                            torch.transform.localScale = new Vector3(-1, 1, 1);
                            torch.transform.position = (Vector3)CordToVector(x, y - 1) + new Vector3(11, 20, -20);
                        }
                    }
                }
            }

            if (y < height - 1)
            {
                if (walls[x, y + 1])
                {
                    if (!doors[x, y + 1])
                    {
                        if (x == 0 || !walls[x - 1, y + 1])
                        {
                            GameObject torch = Instantiate(roomFurnisher.inst.verTorch);
                            torch.transform.position = (Vector3)CordToVector(x, y + 1) + new Vector3(-11, 0, -20);
                        }
                        if (x == width - 1 || !walls[x + 1, y + 1])
                        {
                            GameObject torch = Instantiate(roomFurnisher.inst.verTorch);
                            torch.transform.localScale = new Vector3(-1, 1, 1);
                            torch.transform.position = (Vector3)CordToVector(x, y + 1) + new Vector3(11, 0, -20);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Puts a door in the child's bottom row at a random x inside the overlap of both rooms' spans,
    /// two cells in from each end. Child 5 to 15 and parent 8 to 20 overlap as 8 to 15, so doorX is
    /// 10, 11 or 12.
    /// </summary>
    private void PlaceDoor(castleRoom child, castleRoom parent)
    {
        int cLeft = child.origin.x;
        int cRight = child.origin.x + child.width;


        int pLeft = parent.origin.x;
        int pRight = parent.origin.x + parent.width;


        if (cLeft < pLeft)
        {
            cLeft = pLeft;
        }
        if (cRight > pRight)
        {
            cRight = pRight;
        }

        int doorX = Random.Range(cLeft + 2, cRight - 2);

        doors[doorX, child.origin.y] = true;
    }



    /// <summary>
    /// Stacks a random-size room on r, with its bottom row on r's top row. Its x is drawn between
    /// r.origin.x - (width - 4) and r.origin.x + r.width - 4, exclusive of the upper bound, so the
    /// new room's span lies over r's.
    /// </summary>
    public castleRoom BuildOffOf(castleRoom r)
    {
        castleRoom newRoom = new castleRoom(Random.Range(minRoomWidth, maxRoomWidth), Random.Range(minRoomHeight, maxRoomHeight));

        newRoom.origin = new Coord2(Random.Range(r.origin.x - (newRoom.width - 4), r.origin.x + r.width - 4), r.origin.y + r.height - 1);
        newRoom.parent = r;
        return newRoom;

    }

    /// <summary>
    /// Room of r's height on r's right, starting at r's right wall column so the two rooms share
    /// that wall. It takes r's parent, and adjacentLeft records the shared side.
    /// </summary>
    public castleRoom BuildRightTo(castleRoom r)
    {

        castleRoom newRoom = new castleRoom(Random.Range(minRoomWidth, maxRoomWidth), r.height);

        newRoom.origin = new Coord2(r.origin.x + r.width - 1, r.origin.y);
        newRoom.parent = r.parent;
        newRoom.adjacentLeft = true;
        return newRoom;
    }
    /// <summary>
    /// Room of r's height on r's left, with r's parent; with r.origin.x 10 and a width of 5 it
    /// starts at 4 and spans columns 4 to 8. adjacentRight marks the side facing r.
    /// </summary>
    public castleRoom BuildLeftTo(castleRoom r)
    {
        Debug.Log("left");
        castleRoom newRoom = new castleRoom(Random.Range(minRoomWidth, maxRoomWidth), r.height);

        newRoom.origin = new Coord2(r.origin.x - newRoom.width - 1, r.origin.y);
        newRoom.parent = r.parent;
        newRoom.adjacentRight = true;
        return newRoom;
    }



    /// <summary>
    /// Sets the room's outline in walls: its bottom and top rows and its left and right columns.
    /// The Debug.Log calls report some out-of-range origin values.
    /// </summary>
    private void FillWalls(castleRoom r)
    {
        for (int i = 0; i < r.width; i++)
        {
            if (r.origin.x < 0)
            {
                Debug.Log(r.origin.x);
            }
            if (r.origin.x + i >= width)
            {
                Debug.Log(r.origin.x + i);
            }
            if (r.origin.y < 0)
            {
                Debug.Log(r.origin.y);
            }
            if (r.origin.x >= height)
            {
                Debug.Log(r.origin.y);
            }
            walls[r.origin.x + i, r.origin.y] = true;
            walls[r.origin.x + i, r.origin.y + r.height - 1] = true;
        }
        for (int j = 0; j < r.height; j++)
        {
            walls[r.origin.x, r.origin.y + j] = true;
            walls[r.origin.x + r.width - 1, r.origin.y + j] = true;
        }

    }



    /// <summary>
    /// Chooses a piece from which of the four neighbours are walls. Both side neighbours give hor
    /// and both vertical ones give ver. Two that meet give a corner named for them (right and up
    /// give upRight), three give a T, four give cross, and one alone gives hor or ver by its axis.
    /// None gives def.
    /// </summary>
    public GameObject GetWall(int x, int y)
    {
        bool[] neighbors = GetNeighbors(x, y);
        if (neighbors[0])
        {
            if (neighbors[1])
            {
                if (neighbors[2])
                {
                    if (neighbors[3])
                    {
                        return cross;
                    }
                    else
                    {
                        return downT;
                    }
                }
                else
                {
                    if (neighbors[3])
                    {
                        return leftT;
                    }
                    else
                    {
                        return upRight;
                    }
                }
            }
            else
            {
                if (neighbors[2])
                {
                    if (neighbors[3])
                    {
                        return upT;
                    }
                    else
                    {
                        return hor;
                    }
                }
                else
                {
                    if (neighbors[3])
                    {
                        return downRight;
                    }
                    else
                    {
                        return hor;
                    }
                }
            }
        }
        else
        {
            if (neighbors[1])
            {
                if (neighbors[2])
                {
                    if (neighbors[3])
                    {
                        return rightT;
                    }
                    else
                    {
                        return upLeft;
                    }
                }
                else
                {
                    if (neighbors[3])
                    {
                        return ver;
                    }
                    else
                    {
                        return ver;
                    }
                }
            }
            else
            {
                if (neighbors[2])
                {
                    if (neighbors[3])
                    {
                        return downLeft;
                    }
                    else
                    {
                        return hor;
                    }
                }
                else
                {
                    if (neighbors[3])
                    {
                        return ver;
                    }
                    else
                    {
                        return def;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Cells outside the grid count as no wall.
    /// </summary>
    public bool[] GetNeighbors(int x, int y)
    {
        //0: right, 1: up, 2: left, 3: down

        bool[] neighbors = new bool[4];


        neighbors[0] = (x + 1 < width && walls[x + 1, y]);
        neighbors[1] = (y + 1 < height && walls[x, y + 1]);
        neighbors[2] = (x - 1 >= 0 && walls[x - 1, y]);
        neighbors[3] = (y - 1 >= 0 && walls[x, y - 1]);


        return neighbors;
    }



    /// <summary>
    /// Instantiates a room outline from hor and ver pieces with the corners left empty, placed at
    /// the room's cell origin times wallDim. The local origin hides the field of the same name, so
    /// the grid offset is not applied.
    /// </summary>
    public void TempBuildRoom(castleRoom r)
    {
        Vector2 origin = new Vector2(r.origin.x * wallDim.x, r.origin.y * wallDim.y);

        GameObject w;
        for (int i = 1; i < r.width - 1; i++)
        {
            w = Instantiate(hor);
            w.transform.position = origin + new Vector2(i * wallDim.x, 0);
            w.transform.parent = transform;

            w = Instantiate(hor);


            w.transform.position = origin + new Vector2(i * wallDim.x, (r.height - 1) * wallDim.y);
            w.transform.parent = transform;


        }
        for (int i = 1; i < r.height - 1; i++)
        {
            w = Instantiate(ver);
            w.transform.position = origin + new Vector2(0, i * wallDim.y);
            w.transform.parent = transform;

            w = Instantiate(ver);

            w.transform.position = origin + new Vector2((r.width - 1) * wallDim.x, i * wallDim.y);
            w.transform.parent = transform;


        }
    }


    /// <summary>
    /// Allocates canvas at the current width and height and marks every cell -1.
    /// </summary>
    public void ResetCanvas()
    {
        canvas = new int[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                canvas[x, y] = -1;
            }
        }
    }

    /// <summary>
    /// Alternative build from a chain of castleRoom rectangles. Room 0 sits in row 0, and each
    /// later room either attaches beside the previous one under the same parent or stacks on top of
    /// it. The bounding box then sizes the wall and door arrays before the outlines, doors and wall
    /// objects are made.
    /// </summary>
    public void Construct()
    {
        Random.InitState(seed);



        ResetCanvas();


        rooms = new castleRoom[roomsToMake];


        rooms[0] = new castleRoom(Random.Range(minRoomWidth, maxRoomWidth), Random.Range(minRoomHeight, maxRoomHeight));





        // Random x keeps room 0 inside width. Its bounds then widen newMinX, newMaxX and newMaxY,
        // which begin at 0, so newMinX never rises above 0.
        rooms[0].origin = new Coord2(Random.Range(0, width - rooms[0].width), 0);

        if(rooms[0].origin.x < newMinX)
        {
            newMinX = rooms[0].origin.x;
        }
        if(rooms[0].origin.x + rooms[0].width + 1 > newMaxX)
        {
            newMaxX = rooms[0].origin.x + rooms[0].width + 1;
        }
        if (rooms[0].origin.y + rooms[0].height + 1 > newMaxY)
        {
            newMaxY = rooms[0].origin.y + rooms[0].height + 1;
        }

        for (int i = 1; i < roomsToMake; i++)
        {
            // Side placement needs the previous room to have a parent, so room 1 always stacks on
            // room 0.
            if (Random.value < 0.5f && rooms[i - 1].parent != null)
            {

                castleRoom pRoom = rooms[i - 1];
                int cLeft = pRoom.origin.x;
                int cRight = pRoom.origin.x + pRoom.width;


                int pLeft = pRoom.parent.origin.x;
                int pRight = pRoom.parent.origin.x + pRoom.parent.width;


                // A side fits when the previous room's edge is more than four cells inside its
                // parent's span and no room is already attached on that side.
                bool leftFit = cLeft > pLeft + 4 && !pRoom.adjacentLeft;
                bool rightFit = cRight < pRight - 4 && !pRoom.adjacentRight;

                if (leftFit && rightFit)
                {
                    if (Random.value < 0.5f)
                    {
                        rooms[i] = BuildLeftTo(pRoom);
                    }
                    else
                    {
                        rooms[i] = BuildRightTo(pRoom);
                    }
                }
                else if (leftFit)
                {
                    rooms[i] = BuildLeftTo(pRoom);
                }
                
                else if (rightFit)
                {
                    rooms[i] = BuildRightTo(pRoom);
                }
                else
                {
                    rooms[i] = BuildOffOf(rooms[i - 1]);
                }
            }
            else
            {
                rooms[i] = BuildOffOf(rooms[i - 1]);
            }

            if (rooms[i].origin.x < newMinX)
            {
                newMinX = rooms[i].origin.x;
            }
            if (rooms[i].origin.x + rooms[i].width + 1 > newMaxX)
            {
                newMaxX = rooms[i].origin.x + rooms[i].width + 1;
            }
            if (rooms[i].origin.y + rooms[i].height + 1 > newMaxY)
            {
                newMaxY = rooms[i].origin.y + rooms[i].height + 1;
            }
        }


        // After the shift by newMinX this span becomes the array columns; maxRoomWidth + 2 extra
        // columns and 5 extra rows give the arrays space past the tracked box.
        int roomSpan = newMaxX - newMinX;

        int heightSpan = newMaxY + 0;

        walls = new bool[roomSpan + maxRoomWidth + 2, heightSpan + 5];
        doors = new bool[roomSpan + maxRoomWidth + 2, heightSpan + 5];
        canvas = new int[roomSpan + maxRoomWidth + 2, heightSpan + 5];

        width = roomSpan + maxRoomWidth + 2;

        height = roomSpan + maxRoomWidth + 2;


        // Shifts every room right by -newMinX so none starts left of column 0, then adds its door
        // to its parent and its outline.
        for (int i = 0; i < roomsToMake; i++)
        {
            rooms[i].origin.x -= newMinX;
            if (rooms[i].parent != null)
            {
                PlaceDoor(rooms[i], rooms[i].parent);
            }
            FillWalls(rooms[i]);
        }

        // Only the tracked box is built, not the extra columns and rows.
        BuildWalls(roomSpan, heightSpan);
    }

}
