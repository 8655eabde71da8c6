/*
 * Base scene object: a sprite with position, movement, a parent and child tree, and a global
 * registry used for update, collision and deferred removal. Each constructor call adds the node to
 * the static Nodes list; UpdateNodes walks that list, Move carries children along with their
 * parent, and Perform applies an action down the tree. Removal has two phases: Remove marks nodes
 * dead and records their indices in PruneIndexes, and CleanUp later detaches and drops them, so
 * CleanUp has to run before those recorded indices can go stale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    public partial class Node
    {
        public Vector2 Position;
        public Vector2 Direction;
        public float Rotation;
        public static GraphicsDevice GraphicsDevice;

        #region Static Fields
        /// <summary>
        /// Every constructed node in creation order; PruneIndexes holds positions in this list.
        /// </summary>
        public static List<Node> Nodes = new List<Node>();

        public static List<int> PruneIndexes = new List<int>();

        private const int ALPHA_THRESHOLD = 230;
        #endregion

        #region Fields
        private Node parent;

        public List<Node> Children;

        public Rectangle Bounds;
        private float[] cornerMarkers;
        private bool scenery;
        private RenderType renderMode;
        private float layerDepth;
        public int mnGridX;
        public int mnGridY;
        private bool ignoreScenery;
        private bool noCollide;
        private bool invincible;

        public float Speed;

        public Sprite Sprite;
        private bool dead;

        #endregion

        #region Properties

        // Parent
        public Node Parent { get { return parent; } }

        // Corner Markers
        public float[] CornerMarkers
        {
            get { return cornerMarkers; }
            set { cornerMarkers = value; }
        }

        // Scenery
        public bool Scenery
        {
            get { return scenery; }
            set { scenery = value; }
        }

        // Render Mode
        public RenderType RenderMode { get { return renderMode; } }

        //LayerDepth
        public float LayerDepth
        {
            get { return layerDepth; }
            set { layerDepth = value; }
        }

        // IgnoreScenery
        public bool IgnoreScenery
        {
            get { return ignoreScenery; }
            set { ignoreScenery = value; }
        }

        // NoCollide
        public bool NoCollide
        {
            get { return noCollide; }
            set { noCollide = value; }
        }

        // Invincible
        public bool Invincible
        {
            get { return invincible; }
            set { invincible = value; }
        }

        // Dead
        public bool Dead { get { return dead; } }
        #endregion

        #region Methods

        public void SetSpriteSheet(SpriteSheet spriteSheet)
        {
            Sprite.SetSpriteSheet(spriteSheet);
        }

        #endregion

        #region Constructors

        public Node(SpriteSheet spriteSheet)
        {
            Children = new List<Node>();
            CornerMarkers = new float[4];

            Nodes.Add(this);

            Sprite = new Sprite(spriteSheet);

            // Position is still zero here, so the first bounds sit at minus the origin until
            // SetBounds refreshes them.
            Bounds = new Rectangle((int)Position.X - (int)Sprite.Origin.X, (int)Position.Y - (int)Sprite.Origin.Y, Sprite.Width, Sprite.Height);
        }

        #endregion

        #region Bounce, Intersect, and CollisionCheck methods
        /// <summary>
        /// Bounds are the sprite's rectangle with its origin at the given point: position (100,
        /// 50), origin (16, 16) and a 32 by 32 sprite give (84, 34, 32, 32).
        /// </summary>
        public void SetBounds(float posX, float posY)
        {
            Bounds.X = (int)posX - (int)Sprite.Origin.X;
            Bounds.Y = (int)posY - (int)Sprite.Origin.Y;
            Bounds.Width = Sprite.Width;
            Bounds.Height = Sprite.Height;
         
        }
        #endregion

        #region Misc Methods

        public void SetRender(RenderType rMode)
        {
            renderMode = rMode;
        }

        public void SetParent(Node parent)
        {
            // Detaching from the old parent first keeps a node in at most one Children list when
            // parents are changed through this method; passing null only detaches.
            if (this.parent != null)
                this.parent.Children.Remove(this);

            this.parent = parent;

            if (parent != null)
                parent.Children.Add(this);
        }


        #endregion

        #region Methods

        // Move
        public virtual void Move(Vector2 amount)
        {
            // Children get the same offset recursively, so a whole subtree moves as one.
            Position += amount;

            for (int i = 0; i < Children.Count; i++)
            {
                Children[i].Move(amount);
            }
        }

        public static void UpdateNodes(float lrStep)
        {
            // Walking from the end means nodes created during this pass, which are appended, are
            // not updated until the next call.
            for (int i = Nodes.Count - 1; i >= 0; i--)
            {
                Nodes[i].Update(lrStep);
            }
        }

        // Update
        public virtual void Update(float lrStep)
        {
            // The step is Direction times Speed on each call and is not scaled by lrStep; only the
            // sprite update receives lrStep.
            Move(Direction * Speed);

            Sprite.Update(lrStep);
        }

        // Draw
        public virtual void DrawFlashLight(SpriteBatch spriteBatch)
        {
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            Sprite.Draw(spriteBatch, Position, Rotation, LayerDepth);
        }

        // Remove
        public virtual void Remove()
        {
            // The dead flag stops a second call from recording the same index twice.
            if (dead)
                return;

            dead = true;
            // The index is taken now, so it stays correct only if no earlier entry leaves Nodes
            // before CleanUp runs.
            PruneIndexes.Add(Nodes.IndexOf(this));

            for (int i = 0; i < Children.Count; i++)
            {
                Children[i].Remove();
            }
        }

        public static void RemoveDead()
        { }

        // Perform
        public void Perform(EventHandler action, EventArgs e)
        {
            // The action reaches this node before its children, and the children from last to
            // first.
            action(this, e);

            for (int i = Children.Count - 1; i >= 0; i--)
            {
                Children[i].Perform(action, e);
            }
        }

        // GetRoot
        public Node GetRoot()
        {
            Node root = this;

            while (root.parent != null)
                root = root.Parent;

            return root;
        }
        #endregion

        #region Node Intersection
         public static Rectangle Intersect(Rectangle boundsA, Rectangle boundsB)
        {
            // The overlap is bounded by the inner edges of both rectangles: A (0, 0, 10, 10) and B
            // (5, 5, 10, 10) give (5, 5, 5, 5), and rectangles that only touch give
            // Rectangle.Empty.
            int x1 = Math.Max(boundsA.Left, boundsB.Left);
            int y1 = Math.Max(boundsA.Top, boundsB.Top);
            int x2 = Math.Min(boundsA.Right, boundsB.Right);
            int y2 = Math.Min(boundsA.Bottom, boundsB.Bottom);

            int width = x2 - x1;
            int height = y2 - y1;

            if (width > 0 && height > 0)
                return new Rectangle(x1, y1, width, height);
            else
                return Rectangle.Empty;
        }
        #endregion

        #region Static Collision methods
        public static bool CheckCollision(Node nodeA, Node nodeB)
        {
            // As a side effect, both nodes' Bounds are rewritten from their current positions
            // before the test.
            nodeA.SetBounds(nodeA.Position.X, nodeA.Position.Y);
            nodeB.SetBounds(nodeB.Position.X, nodeB.Position.Y);

            if (nodeA.Bounds.Intersects(nodeB.Bounds))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region GameNode Cleanup
        public static void CleanUp()
        {
            // Sorting ascending and removing from the highest index down keeps each lower recorded
            // index pointing at the same node, since removing a later entry never shifts an
            // earlier one.
            PruneIndexes.Sort((p1, p2) => p1.CompareTo(p2));

            for (int i = PruneIndexes.Count - 1; i >= 0; i--)
            {
                Node node = Nodes[PruneIndexes[i]];

                // Detaching drops the node from its parent's Children, so Move and Perform on the
                // parent stop reaching it.
                if (node.parent != null)
                    node.SetParent(null);

                Nodes.Remove(node);
            }

            PruneIndexes.Clear();
        }
        #endregion



    }
}
