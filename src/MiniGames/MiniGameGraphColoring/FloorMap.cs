/*
 * Models a floor-plan graph-colouring puzzle. Rooms are rectangles held in a list, and edges are a
 * boolean matrix indexed by list position. Five static factories build fixed layouts in the same
 * order: create the rooms, add them all to the list, record adjacencies, generate a door for each
 * adjacent pair, then compute the bounding rectangle. Clicks paint or clear one room with the
 * colour chosen in the owning game entity, where White means unpainted. The checking methods
 * compare painted neighbours through the matrix, so the list order must stay fixed once edges
 * exist.
 */
using GramMetrics.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using GramMetrics.SoundManager;
using GramMetrics.States;

namespace GramMetrics.MiniGames.MiniGameGraphColoring
{
    /// <summary>
    /// Draws its rooms and doors itself, so the rectangles are not drawn on their own. It moves
    /// them as one group by offsetting every child rectangle.
    /// </summary>
    internal class FloorMap : SpriteEntity
    {
        /// <summary>
        /// Position in this list is the row and column index into _roomAdjacency. Later entries are
        /// drawn over earlier ones, and OnClick relies on that by testing the list back to front.
        /// </summary>
        protected List<RectangleEntity> _roomList;
        /// <summary>
        /// Filled only by AddDoors, with one door per adjacent pair found in the matrix. Doors are
        /// drawn after the rooms and moved together with them in SetLocation.
        /// </summary>
        protected List<RectangleEntity> _doorList;
        /// <summary>
        /// Square matrix of size room count by room count. AddAdjacency sets both [i,j] and [j,i],
        /// so it stays symmetric. It stays null until AddAdjacency or InitializeAdjacency runs.
        /// </summary>
        protected bool[,] _roomAdjacency;
        /// <summary>
        /// Supplies the currently selected paint colour and the hint-bubble state that OnClick
        /// updates.
        /// </summary>
        protected MiniGameGraphColoringEntity _gameEntity;
        /// <summary>
        /// Set by each factory and compared by UsedMinimumColors with the number of distinct fill
        /// colours on the map.
        /// </summary>
        internal int MinColorsNeeded { get; set; }

        /// <summary>
        /// Protected, so maps are obtained through the GetFloorMapN factories, which fill the lists
        /// and matrix after construction.
        /// </summary>
        protected FloorMap(GramGame game, MiniGameState state, 
            MiniGameGraphColoringEntity gameEntity) : base(game, state)
        {
            _roomList = new List<RectangleEntity>();
            _doorList = new List<RectangleEntity>();

            _gameEntity = gameEntity;
        }

        /// <summary>
        /// Returns false if either room is not in _roomList. Otherwise it reads both matrix cells,
        /// so a one-sided entry still counts. It needs the matrix to exist when both rooms are
        /// found.
        /// </summary>
        internal bool RoomsAdjacent(RectangleEntity room1, RectangleEntity room2)
        {
            bool adjacent = false;
            int index1 = _roomList.IndexOf(room1);
            int index2 = _roomList.IndexOf(room2);
            if (index1 >= 0 && index2 >= 0)
            {
                adjacent = _roomAdjacency[index1, index2] || _roomAdjacency[index2, index1];
            }
            return adjacent;
        }

        /// <summary>
        /// Uses the first room as the map's anchor. It keeps that room's current Y and shifts the
        /// whole map so the first room's X becomes x. The list must not be empty.
        /// </summary>
        internal override void SetX(int x)
        {
            SetLocation(x, _roomList[0].Y);
        }

        /// <summary>
        /// Mirror of SetX: keeps the first room's X and moves the map so its Y becomes y.
        /// </summary>
        internal override void SetY(int y)
        {
            SetLocation(_roomList[0].X, y);
        }

        /// <summary>
        /// Translates every room and door by one offset, which keeps the overlaps between rooms and
        /// the door positions intact. For example, with the first room at (36,24),
        /// SetLocation(100,50) moves everything by (64,26).
        /// </summary>
        internal void SetLocation(int x, int y)
        {
            // The offset is taken before the loops because the first room is itself moved inside
            // them. Reading _roomList[0] per iteration would give a zero offset for the rooms
            // after it.
            int xDiff = x - _roomList[0].X;
            int yDiff = y - _roomList[0].Y;
            foreach (RectangleEntity room in _roomList)
            {
                room.SetX(room.X + xDiff);
                room.SetY(room.Y + yDiff);
            }
            foreach (RectangleEntity door in _doorList)
            {
                door.SetX(door.X + xDiff);
                door.SetY(door.Y + yDiff);
            }
        }

        /// <summary>
        /// Rooms are drawn first and doors second, so in draw order the doors come after the walls
        /// they sit on.
        /// </summary>
        public override void DrawSprites(GameTime gameTime, SpriteBatch spriteBatch)
        {
            foreach (RectangleEntity room in _roomList)
            {
                room.DrawSprites(gameTime, spriteBatch);
            }
            foreach (RectangleEntity door in _doorList)
            {
                door.DrawSprites(gameTime, spriteBatch);
            }
        }

        /// <summary>
        /// Paints at most one room per click. It toggles that room between the selected colour and
        /// White, and it leaves the bubble state once the first room is clicked.
        /// </summary>
        internal override void OnClick(int x, int y)
        {
            // Neighbouring rooms overlap by the doorway strip, so one point can lie in two rooms.
            // Reversing makes the last-drawn, visually topmost room get tested first.
            _roomList.Reverse();
            foreach (RectangleEntity room in _roomList)
            {
                if (room.IsClicked(x, y))
                {
                    // if at least one click on map, bubble state is no longer 'PaintBubble'
                    if (_gameEntity.CurrentBubbleState == MiniGameGraphColoringEntity.BubbleState.PaintBubble)
                    {
                        // Only the first click made while the bubble shows PaintBubble changes it.
                        // Later clicks find another state and leave it alone.
                        _gameEntity.SetBubbleState(MiniGameGraphColoringEntity.BubbleState.WaitForCheck);
                    }

                    // If this was already the selected color, remove the color
                    if (room.FillColor.Equals(_gameEntity.SelectedColor()))
                    {
                        // Clicking a room that already has the selected colour clears it back to
                        // White, the value IsFilled treats as unpainted.
                        SoundManager.SoundManager.Instance.PlaySound("graph_RemovePaint", false);
                        room.FillColor = Color.White;
                    }
                        // Otherwise, give the clicked room the selected color
                    else
                    {
                        SoundManager.SoundManager.Instance.PlaySound("graph_PlacePaint", false);
                        // Any other fill, including White or a different colour, is replaced by
                        // the selected colour.
                        room.FillColor = _gameEntity.SelectedColor();
                    }

                    // Stops after the topmost hit, so a click in an overlap strip changes only one
                    // room.
                    break;
                }
            }
            // Restores the original order. Room indices must match the rows and columns of
            // _roomAdjacency, and every adjacency lookup would be wrong if the list stayed
            // reversed.
            _roomList.Reverse();
        }

        /// <summary>
        /// Sets _rect to the bounding box of all rooms. The minimums start at the window size and
        /// the maximums at 0, so any room's edges replace them. The +1 counts both edge pixels. For
        /// example, rooms spanning x 36..633 and y 24..396 give Rectangle(36,24,598,373).
        /// </summary>
        protected void SetRectangle()
        {
            int minX = Game.Window.ClientBounds.Width;
            int maxX = 0;
            int minY = Game.Window.ClientBounds.Height;
            int maxY = 0;
            foreach (RectangleEntity room in _roomList)
            {
                if (room.X < minX)
                {
                    minX = room.X;
                }
                if (room.X + room.Width > maxX)
                {
                    maxX = room.X + room.Width;
                }
                if (room.Y < minY)
                {
                    minY = room.Y;
                }
                if (room.Y + room.Height > maxY)
                {
                    maxY = room.Y + room.Height;
                }
            }
            _rect = new Rectangle(minX, minY, maxX - minX + 1, maxY - minY + 1);
        }

        /// <summary>
        /// Allocates a new all-false matrix for the current room count and discards any edges
        /// recorded before.
        /// </summary>
        protected void InitializeAdjacency()
        {
            _roomAdjacency = new bool[_roomList.Count, _roomList.Count];
        }

        /// <summary>
        /// Adds an undirected edge. Rooms not in the list are ignored without error.
        /// </summary>
        protected void AddAdjacency(RectangleEntity room1, RectangleEntity room2)
        {
            // The matrix is reallocated when it is missing or smaller than the room list.
            // Reallocating wipes earlier edges, so every room must be added before the first
            // AddAdjacency call, as the factories do.
            if (_roomAdjacency == null || _roomAdjacency.GetLength(1) < _roomList.Count)
            {
                InitializeAdjacency();
            }
            int index1 = _roomList.IndexOf(room1);
            int index2 = _roomList.IndexOf(room2);
            if (index1 >= 0 && index2 >= 0)
            {
                _roomAdjacency[index1, index2] = true;
                _roomAdjacency[index2, index1] = true;
            }
        }

        /// <summary>
        /// Builds one door rectangle per adjacent pair. By default a door is 16 wide and 40 tall,
        /// which suits a vertical wall between side-by-side rooms. The door is centred on the
        /// shared wall segment. Without a matrix sized for all rooms, no doors are made.
        /// </summary>
        protected void AddDoors()
        {
            if (_roomAdjacency == null || _roomAdjacency.GetLength(1) < _roomList.Count)
            {
                return;
            }
            for (int index1 = 0; index1 < _roomList.Count(); index1++)
            {
                // Starting at index1 + 1 visits the upper triangle only, so each symmetric pair
                // yields one door.
                for (int index2 = index1 + 1; index2 < _roomList.Count(); index2++)
                {
                    if (_roomAdjacency[index1, index2])
                    {
                        RectangleEntity room1 = _roomList[index1];
                        RectangleEntity room2 = _roomList[index2];
                        Vector2 location = new Vector2();
                        int width = 16;
                        int height = 40;

                        // we want room1 to be the roomm that's most "up and to the left"
                        if (room1.X > room2.X || room1.Y > room2.Y)
                        {
                            // Swaps when room1 lies further right or further down than room2 on
                            // either axis. The containment test and the third-room adjustments
                            // below assume room1 is the upper-left one.
                            RectangleEntity temp = room1;
                            room1 = room2;
                            room2 = temp;
                        }

                        // if one room is contained wholly within the other...
                        if (room1.Contains(room2))
                        {
                            // With room2 inside room1, the door goes on the side of room2 where
                            // the gap to room1's wall is larger. For example, with room1 X 0 and
                            // width 300 and room2 X 200 and width 50, the left gap is 200 and the
                            // right gap is 50. The door is then placed at X 192, straddling
                            // room2's left wall. Vertically it is centred on room2.
                            if (room2.X - room1.X >
                                (room1.X + room1.Width) - (room2.X + (room2.Width)))
                            {
                                location.X = room2.X - width / 2;
                            }
                            else
                            {
                                location.X = room2.X + room2.Width - width / 2;
                            }
                            location.Y = room2.Y + room2.Height / 2 - height / 2;
                        }
                        // otherwise, they just overlap
                        else
                        {
                            // If one room's bottom is within 2 px of the other's top, the rooms
                            // are stacked, so the door turns into a 40-by-16 rectangle on the
                            // horizontal wall. For example, a room at Y 24 with height 127 ends at
                            // 151 and meets a room starting at Y 149 because 151 <= 151. The 2 px
                            // tolerance covers the doorway overlap the factories build in.
                            if (room1.Y + room1.Height <= room2.Y + 2
                                    || room2.Y + room2.Height <= room1.Y + 2)
                            {
                                width = 40;
                                height = 16;
                            }

                            // sometimes the space where room1 overlaps room2 contains room3...
                            bool room1OverlapsThird = false;
                            // Looks for the first other room lying wholly inside room1 or room2.
                            // For each candidate, room1 is tested before room2, and the search
                            // stops at the first match. room3 stays null when neither flag is set.
                            bool room2OverlapsThird = false;
                            RectangleEntity room3 = null;
                            foreach (RectangleEntity other in _roomList)
                            {
                                if (other != room1 && room1.Contains(other))
                                {
                                    room3 = other;
                                    room1OverlapsThird = true;
                                    break;
                                }
                                else if (other != room2 && room2.Contains(other))
                                {
                                    room3 = other;
                                    room2OverlapsThird = true;
                                    break;
                                }
                            }

                            // If doorway is a tall rectangle...
                            if (width < height)
                            {
                                // The tall door straddles the shared vertical wall, at the larger
                                // of the two left edges. Its span starts as the overlap of the two
                                // rooms' vertical ranges.
                                location.X = (Math.Max(room1.X, room2.X)) - width / 2;
                                int minY = Math.Max(room1.Y, room2.Y);
                                int maxY = Math.Min(room1.Y + room1.Height, room2.Y + room2.Height);
                                // we need to adjust slightly if one room contains a third room
                                if (room1OverlapsThird && room1.X + room1.Width <=
                                        room3.X + room3.Width)
                                {
                                    // Here room3 lies inside room1 and reaches room1's right wall.
                                    // The span is cut to the part of the wall room3 does not
                                    // cover: above room3 when room3 starts lower than room1,
                                    // otherwise below it.
                                    if (room3.Y > room1.Y)
                                    {
                                        maxY = Math.Min(room3.Y, room2.Y + room2.Height);
                                    }
                                    else
                                    {
                                        minY = Math.Max(room3.Y + room3.Height, room2.Y);
                                    }
                                }
                                else if (room2OverlapsThird && room2.X >= room3.X)
                                {
                                    // Same trimming when room3 lies inside room2 and reaches
                                    // room2's left wall (room2.X >= room3.X).
                                    if (room3.Y > room2.Y)
                                    {
                                        maxY = Math.Min(room3.Y, room1.Y + room1.Height);
                                    }
                                    else
                                    {
                                        minY = Math.Max(room3.Y + room3.Height, room2.Y);
                                    }
                                }
                                // Centres the door in the remaining span. For example, minY 149
                                // and maxY 299 give 149 + 75 - 20 = 204.
                                location.Y = minY + (maxY - minY) / 2 - height / 2;
                            }
                            // otherwise, doorway is a wide rectangle...
                            else
                            {
                                // The wide door's span is the overlap of the two rooms' horizontal
                                // ranges.
                                int minX = Math.Max(room1.X, room2.X);
                                int maxX = Math.Min(room1.X + room1.Width, room2.X + room2.Width);
                                // we need to adjust slightly if one room contains a third room
                                if (room1OverlapsThird && room1.Y + room1.Height <=
                                        room3.Y + room3.Height)
                                {
                                    if (room3.X > room1.X)
                                    {
                                        maxX = Math.Min(room3.X, room2.X + room2.Width);
                                    }
                                    else
                                    {
                                        minX = Math.Max(room3.X + room3.Width, room2.X);
                                    }
                                }
                                else if (room2OverlapsThird && room1.Y <= room3.Y)
                                {
                                    if (room3.X > room2.X)
                                    {
                                        maxX = Math.Min(room3.X, room1.X + room1.Width);
                                    }
                                    else
                                    {
                                        minX = Math.Max(room3.X + room3.Width, room2.X);
                                    }
                                }
                                // Centres the door horizontally and straddles the lower of the two
                                // top edges. For example, a span of 36..130 with top edge 149
                                // gives (63,141).
                                location.X = minX + (maxX - minX) / 2 - width / 2;
                                location.Y = Math.Max(room1.Y, room2.Y) - height / 2;
                            }
                        }
                        // The new door gets the same last constructor argument the factories give
                        // rooms. Doors are appended in pair order.
                        _doorList.Add(new RectangleEntity(Game, State, location, width, height, 2));
                    }
                }
            }
        }

        /// <summary>
        /// Counts distinct fill colours across all rooms and compares the count with
        /// MinColorsNeeded. White counts as a colour, so one unpainted room adds one to the total.
        /// Adjacency is not checked here. For example, eight rooms split between red and blue give
        /// 2, which equals map 1's target.
        /// </summary>
        internal bool UsedMinimumColors()
        {
            List<Color> temp = new List<Color>();
            foreach (RectangleEntity room in _roomList)
            {
                var color = room.FillColor;
                if (!temp.Contains(color)) 
                { 
                    temp.Add(color);
                }
            }
            return temp.Count() == MinColorsNeeded;
        }

        /// <summary>
        /// True when no room is White. On an empty room list, All returns true.
        /// </summary>
        internal bool IsFilled
        {
            get 
            { 
                return _roomList.All
                (
                    room => !room.FillColor.Equals(Color.White)
                );
            }
        }

        /// <summary>
        /// A room paired with itself is always acceptable. Otherwise, only an adjacent pair with
        /// equal fills fails. Both rooms must be in the list and the matrix must exist, because the
        /// indices are used without checks.
        /// </summary>
        private bool AreRoomsOK(RectangleEntity roomA, RectangleEntity roomB)
        {
            if (roomA == roomB)
            {
                return true;
            }
            int roomAindex = _roomList.IndexOf(roomA);
            int roomBindex = _roomList.IndexOf(roomB);
            // if nodes are adjacent and colors are same, false
            if (_roomAdjacency[roomAindex, roomBindex])
            {
                return !roomA.FillColor.Equals(roomB.FillColor);
            }
            // otherwise, true
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Checks every ordered pair, so each edge is examined twice and each check does two list
        /// scans. Two adjacent unpainted rooms are both White, so they make the map invalid.
        /// </summary>
        internal bool IsValid()
        {
            return _roomList.All
                    (
                        roomA => _roomList.All
                        (
                            roomB => AreRoomsOK(roomA, roomB)
                        )
                    );
        }

        /// <summary>
        /// Returns false unless every room is painted, and then looks for an adjacent pair sharing
        /// a colour. MinColorsNeeded plays no part, so a proper colouring with extra colours still
        /// passes.
        /// </summary>
        internal bool IsCorrectAnswer()
        {
            bool answer = false;

            if (IsFilled)
            {
                answer = true;
                foreach (RectangleEntity node1 in _roomList)
                {
                    foreach (RectangleEntity node2 in _roomList)
                    {
                        // The inner loop stops on reaching node1, so node2 only covers entries
                        // before it. Each unordered pair is tested once, and the first room tests
                        // none.
                        if (node1.Equals(node2)) break;

                        int indexA = _roomList.IndexOf(node1);
                        int indexB = _roomList.IndexOf(node2);
                        if (indexA < 0 || indexB < 0)
                        {
                            answer = false;
                            break;
                        }
                        // A filled map with no matrix is treated as wrong rather than read.
                        if (_roomAdjacency == null)
                        {
                            answer = false;
                            break;
                        }
                        if (_roomAdjacency[indexA, indexB])
                        {
                            if (node1.FillColor.Equals(node2.FillColor))
                            {
                                answer = false;
                                break;
                            }
                        }
                    }
                    // Carries the inner loop's failure out of the outer loop so scanning stops at
                    // the first conflict.
                    if (!answer)
                    {
                        break;
                    }
                }
            }

            return answer;
        }

        /// <summary>
        /// Builds eight rooms, each placed from an earlier room's edges minus the doorway, so
        /// neighbours share a 2 px strip. It then adds eight edges. Along
        /// NW–NE–SE–Small–LBottom–LRight–NW the edges form an even cycle, with the SW–Centre–SE
        /// branch hanging off it, so two colours suffice.
        /// </summary>
        internal static FloorMap GetFloorMap1(GramGame game, MiniGameState state,
                                                MiniGameGraphColoringEntity gameEntity)
        {
            FloorMap map = new FloorMap(game, state, gameEntity);
            // Overlap between neighbouring rooms, also passed as every room's last constructor
            // argument. Several widths and heights add it so the visible size stays as written.
            int doorway = 2;
            map.MinColorsNeeded = 2;
            // NORTH-WEST ROOM.
            RectangleEntity northWestRoom = new RectangleEntity(game, state,
                                                    new Vector2(36f, 24f),
                                                    242, 127, doorway);

            // NORTH-EAST ROOM.
            RectangleEntity northEastRoom = new RectangleEntity(game, state,
                                                    new Vector2(northWestRoom.X + northWestRoom.Width - doorway, northWestRoom.Y),
                                                    355 + doorway, 127, doorway);

            // L-RIGHT ROOM.
            RectangleEntity lRightRoom = new RectangleEntity(game, state,
                                                    new Vector2(northWestRoom.X, northWestRoom.Y + northWestRoom.Height - doorway),
                                                    92 + doorway, 150, doorway);

            // SOUTH-WEST.
            RectangleEntity southWestRoom = new RectangleEntity(game, state,
                                                    new Vector2(lRightRoom.X + lRightRoom.Width - doorway, lRightRoom.Y),
                                                    103 + doorway, 150 + doorway, doorway);

            // CENTER-SQUARE.
            RectangleEntity centerSquareRoom = new RectangleEntity(game, state,
                                                    new Vector2(southWestRoom.X + southWestRoom.Width - doorway, southWestRoom.Y),
                                                    162 + doorway, 150 + doorway, doorway);

            // SOUTH-EAST ROOM.
            RectangleEntity southEastRoom = new RectangleEntity(game, state,
                                                    new Vector2(centerSquareRoom.X + centerSquareRoom.Width - doorway, centerSquareRoom.Y),
                                                    239 + doorway / 2, 247, doorway);

            // L-BOTTOM ROOM.
            RectangleEntity lBottomRoom = new RectangleEntity(game, state,
                                                    new Vector2(lRightRoom.X, lRightRoom.Y + lRightRoom.Height - doorway),
                                                    171 + doorway, 97 + doorway, doorway);

            // SMALL ROOM.
            RectangleEntity smallRoom = new RectangleEntity(game, state,
                                                    new Vector2(lBottomRoom.X + lBottomRoom.Width - doorway, lBottomRoom.Y),
                                                    187 + doorway / 2, 97 + doorway, doorway);

            // Add order fixes each room's matrix index, and every room goes in before the first
            // AddAdjacency so the matrix is sized once.
            map._roomList.Add(northWestRoom);
            map._roomList.Add(northEastRoom);
            map._roomList.Add(lRightRoom);
            map._roomList.Add(southWestRoom);
            map._roomList.Add(centerSquareRoom);
            map._roomList.Add(southEastRoom);
            map._roomList.Add(lBottomRoom);
            map._roomList.Add(smallRoom);
            // Pairs not listed here get no door and no colour constraint, even where rectangles
            // touch.
            map.AddAdjacency(northWestRoom, northEastRoom);
            map.AddAdjacency(northWestRoom, lRightRoom);
            map.AddAdjacency(northEastRoom, southEastRoom);
            map.AddAdjacency(southWestRoom, centerSquareRoom);
            map.AddAdjacency(centerSquareRoom, southEastRoom);
            map.AddAdjacency(lRightRoom, lBottomRoom);
            map.AddAdjacency(lBottomRoom, smallRoom);
            map.AddAdjacency(smallRoom, southEastRoom);
            // AddDoors reads the finished matrix, and SetRectangle reads only the rooms, so both
            // come last.
            map.AddDoors();
            map.SetRectangle();
            return map;
        }

        /// <summary>
        /// Ten rooms and nine edges, with two colours needed. The squares are chained left to right
        /// and then downward from squareEast, and the same add, connect, door, bound order is
        /// followed.
        /// </summary>
        internal static FloorMap GetFloorMap2(GramGame game, MiniGameState state,
                                                MiniGameGraphColoringEntity gameEntity)
        {
            FloorMap map = new FloorMap(game, state, gameEntity);
            int doorway = 2;
            map.MinColorsNeeded = 2;
            // NORTH-WEST ROOM.
            RectangleEntity northWestRoom = new RectangleEntity(game, state,
                                                    new Vector2(36f, 24f),
                                                    349, 144, doorway);

            // NORTH-EAST ROOM.
            RectangleEntity northEastRoom = new RectangleEntity(game, state,
                                                    new Vector2(northWestRoom.X + northWestRoom.Width - doorway, northWestRoom.Y),
                                                    248 + doorway, 72, doorway);

            // SOUTH-EAST ROOM
            RectangleEntity southEastRoom = new RectangleEntity(game, state,
                                                    new Vector2(northEastRoom.X, northEastRoom.Y + northEastRoom.Height - doorway),
                                                    248 + doorway, 210, doorway);

            // SOUTH-WEST ROOM.
            RectangleEntity southWestRoom = new RectangleEntity(game, state,
                                                    new Vector2(northWestRoom.X, northWestRoom.Y + northWestRoom.Height - doorway),
                                                    104, 82 + doorway, doorway);

            // SQUARE NORTH
            RectangleEntity squareNorth = new RectangleEntity(game, state,
                                                    new Vector2(southWestRoom.X + southWestRoom.Width - doorway, southWestRoom.Y),
                                                    118 + doorway, 82 + doorway, doorway);

            // SQUARE EAST
            RectangleEntity squareEast = new RectangleEntity(game, state,
                                                    new Vector2(squareNorth.X + squareNorth.Width - doorway, squareNorth.Y),
                                                    84 + doorway, 131 + doorway, doorway);

            // SQUARE SOUTH
            RectangleEntity squareSouth = new RectangleEntity(game, state,
                                                    new Vector2(squareEast.X + squareEast.Width - doorway, squareEast.Y),
                                                    43 + doorway, 230 + doorway, doorway);

            // SOUTH-WEST ROOM 2
            RectangleEntity southWestRoom2 = new RectangleEntity(game, state,
                                                    new Vector2(southWestRoom.X, southWestRoom.Y + southWestRoom.Height - doorway),
                                                    222, 148 + doorway, doorway);

            // SQUARE WEST
            RectangleEntity squareWest = new RectangleEntity(game, state,
                                                    new Vector2(squareEast.X, squareEast.Y + squareEast.Height - doorway),
                                                    84 + doorway, 99 + doorway, doorway);

            // LEFTOVER ROOM.
            RectangleEntity leftoverRoom = new RectangleEntity(game, state,
                                                    new Vector2(southEastRoom.X, southEastRoom.Y + southEastRoom.Height - doorway),
                                                    248 + doorway, 93 + 3 * doorway / 2, doorway);

            map._roomList.Add(northWestRoom);
            map._roomList.Add(northEastRoom);
            map._roomList.Add(southEastRoom);
            map._roomList.Add(southWestRoom);
            map._roomList.Add(squareNorth);
            map._roomList.Add(squareEast);
            map._roomList.Add(squareSouth);
            map._roomList.Add(southWestRoom2);
            map._roomList.Add(squareWest);
            map._roomList.Add(leftoverRoom);
            map.AddAdjacency(northWestRoom, northEastRoom);
            map.AddAdjacency(northWestRoom, southWestRoom);
            map.AddAdjacency(northEastRoom, southEastRoom);
            map.AddAdjacency(southEastRoom, squareSouth);
            map.AddAdjacency(southEastRoom, leftoverRoom);
            map.AddAdjacency(squareNorth, squareEast);
            map.AddAdjacency(squareNorth, southWestRoom2);
            map.AddAdjacency(squareEast, squareSouth);
            map.AddAdjacency(squareSouth, squareWest);
            map.AddDoors();
            map.SetRectangle();
            return map;
        }

        /// <summary>
        /// Five rooms and five edges forming the single cycle NW–NE–SE2–SE–SW–NW. An odd cycle
        /// cannot be two-coloured, which matches MinColorsNeeded of 3.
        /// </summary>
        internal static FloorMap GetFloorMap3(GramGame game, MiniGameState state,
                                                MiniGameGraphColoringEntity gameEntity)
        {
            FloorMap map = new FloorMap(game, state, gameEntity);
            int doorway = 2;
            map.MinColorsNeeded = 3;
            // NORTH-WEST ROOM.
            RectangleEntity northWestRoom = new RectangleEntity(game, state,
                                                    new Vector2(36f, 24f),
                                                    226, 126, doorway);

            // NORTH-EAST ROOM.
            RectangleEntity northEastRoom = new RectangleEntity(game, state,
                                                    new Vector2(northWestRoom.X + northWestRoom.Width - doorway, northWestRoom.Y),
                                                    371 + doorway, 207, doorway);

            // SOUTH-WEST ROOM.
            RectangleEntity southWestRoom = new RectangleEntity(game, state,
                                                    new Vector2(northWestRoom.X, northWestRoom.Y + northWestRoom.Height - doorway),
                                                    226, 249 + doorway, doorway);

            // SOUTH-EAST ROOM.
            RectangleEntity southEastRoom = new RectangleEntity(game, state,
                                                    new Vector2(northEastRoom.X, northEastRoom.Y + northEastRoom.Height - doorway),
                                                    178 + doorway, 168 + doorway, doorway);

            // SOUTH-EAST ROOM 2.
            RectangleEntity southEastRoom2 = new RectangleEntity(game, state,
                                                    new Vector2(southEastRoom.X + southEastRoom.Width - doorway, southEastRoom.Y),
                                                    192 + 3 * doorway / 2, 168 + doorway, doorway);

            map._roomList.Add(northWestRoom);
            map._roomList.Add(northEastRoom);
            map._roomList.Add(southWestRoom);
            map._roomList.Add(southEastRoom);
            map._roomList.Add(southEastRoom2);
            map.AddAdjacency(northWestRoom, northEastRoom);
            map.AddAdjacency(northEastRoom, southEastRoom2);
            map.AddAdjacency(southWestRoom, northWestRoom);
            map.AddAdjacency(southEastRoom, southWestRoom);
            map.AddAdjacency(southEastRoom2, southEastRoom);
            map.AddDoors();
            map.SetRectangle();
            return map;
        }

        /// <summary>
        /// Seven rooms and eight edges. The NorthWest–NorthEast–West triangle already forces three
        /// colours, which matches MinColorsNeeded.
        /// </summary>
        internal static FloorMap GetFloorMap4(GramGame game, MiniGameState state,
                                                MiniGameGraphColoringEntity gameEntity)
        {
            FloorMap map = new FloorMap(game, state, gameEntity);
            int doorway = 2;
            map.MinColorsNeeded = 3;
            // NORTH-WEST ROOM.
            RectangleEntity northWestRoom = new RectangleEntity(game, state,
                                                    new Vector2(36f, 24f),
                                                    198, 84, doorway);

            // NORTH-EAST ROOM.
            RectangleEntity northEastRoom = new RectangleEntity(game, state,
                                                    new Vector2(northWestRoom.X + northWestRoom.Width - doorway, northWestRoom.Y),
                                                    191 + doorway, 226, doorway);

            // NORTHER-EAST ROOM.
            RectangleEntity northerEastRoom = new RectangleEntity(game, state,
                                                    new Vector2(northEastRoom.X + northEastRoom.Width - doorway, northEastRoom.Y),
                                                    208 + doorway, 161, doorway);

            // WEST ROOM.
            RectangleEntity westRoom = new RectangleEntity(game, state,
                                                    new Vector2(northWestRoom.X, northWestRoom.Y + northWestRoom.Height - doorway),
                                                    198, 107 + doorway, doorway);

            // EAST ROOM.
            RectangleEntity eastRoom = new RectangleEntity(game, state,
                                                    new Vector2(northerEastRoom.X, northerEastRoom.Y + northerEastRoom.Height - doorway),
                                                    208 + doorway, 213 + 3 * doorway / 2, doorway);

            // DROP ROOM.
            RectangleEntity dropRoom = new RectangleEntity(game, state,
                                                    new Vector2(westRoom.X, westRoom.Y + westRoom.Height - doorway),
                                                    198, 183 + doorway, doorway);

            // CENTER ROOM.
            RectangleEntity centerRoom = new RectangleEntity(game, state,
                                                    new Vector2(northEastRoom.X, northEastRoom.Y + northEastRoom.Height - doorway),
                                                    191 + doorway, 149 + doorway, doorway);

            map._roomList.Add(northWestRoom);
            map._roomList.Add(northEastRoom);
            map._roomList.Add(northerEastRoom);
            map._roomList.Add(westRoom);
            map._roomList.Add(eastRoom);
            map._roomList.Add(dropRoom);
            map._roomList.Add(centerRoom);
            map.AddAdjacency(northWestRoom, northEastRoom);
            map.AddAdjacency(northWestRoom, westRoom);
            map.AddAdjacency(northEastRoom, northerEastRoom);
            map.AddAdjacency(northEastRoom, westRoom);
            map.AddAdjacency(northEastRoom, centerRoom);
            map.AddAdjacency(westRoom, dropRoom);
            map.AddAdjacency(eastRoom, centerRoom);
            map.AddAdjacency(dropRoom, centerRoom);
            map.AddDoors();
            map.SetRectangle();
            return map;
        }

        /// <summary>
        /// Six rooms and nine edges. NorthEast, East, SouthEast and Small are all pairwise
        /// adjacent, so the four-colour target matches that group.
        /// </summary>
        internal static FloorMap GetFloorMap5(GramGame game, MiniGameState state,
                                                MiniGameGraphColoringEntity gameEntity)
        {
            FloorMap map = new FloorMap(game, state, gameEntity);
            int doorway = 2;
            map.MinColorsNeeded = 4;
            // WEST ROOM.
            RectangleEntity westRoom = new RectangleEntity(game, state,
                                                    new Vector2(36f, 24f),
                                                    82, 374, doorway);

            // NORTH-EAST ROOM.
            RectangleEntity northEastRoom = new RectangleEntity(game, state,
                                                    new Vector2(westRoom.X + westRoom.Width - doorway, westRoom.Y),
                                                    346 + doorway, 66, doorway);

            // EAST ROOM.
            RectangleEntity eastRoom = new RectangleEntity(game, state,
                                                    new Vector2(northEastRoom.X + northEastRoom.Width - doorway, northEastRoom.Y),
                                                    168 + doorway, 374, doorway);

            // SOUTH-EAST ROOM.
            RectangleEntity southEastRoom = new RectangleEntity(game, state,
                                                    new Vector2(northEastRoom.X, northEastRoom.Y + northEastRoom.Height - doorway),
                                                    346 + doorway, 252 + doorway, doorway);

            // SMALL ROOM.
            RectangleEntity smallRoom = new RectangleEntity(game, state,
                                                    new Vector2(southEastRoom.X + 104, southEastRoom.Y),
                                                    242 + doorway, 181 + doorway, doorway);

            // BOTTOM ROOM.
            RectangleEntity bottomRoom = new RectangleEntity(game, state,
                                                    new Vector2(southEastRoom.X, southEastRoom.Y + southEastRoom.Height - doorway),
                                                    346 + doorway, 56 + doorway, doorway);

            map._roomList.Add(westRoom);
            map._roomList.Add(northEastRoom);
            map._roomList.Add(eastRoom);
            map._roomList.Add(southEastRoom);
            map._roomList.Add(smallRoom);
            map._roomList.Add(bottomRoom);
            map.AddAdjacency(westRoom, southEastRoom);
            map.AddAdjacency(westRoom, bottomRoom);
            map.AddAdjacency(northEastRoom, eastRoom);
            map.AddAdjacency(northEastRoom, southEastRoom);
            map.AddAdjacency(northEastRoom, smallRoom);
            map.AddAdjacency(eastRoom, southEastRoom);
            map.AddAdjacency(eastRoom, smallRoom);
            map.AddAdjacency(southEastRoom, smallRoom);
            map.AddAdjacency(southEastRoom, bottomRoom);
            map.AddDoors();
            map.SetRectangle();
            return map;
        }
    }
}
