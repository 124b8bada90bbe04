using Microsoft.Xna.Framework;

namespace OrboxC.Core.Components
{
    /// <summary>
    /// Camera holding position, rotation and zoom. The default starts at 0.8 zoom; the transform is
    /// rebuilt on every call to GetTransformation.
    /// </summary>
    public class Camera2D
    {
        protected float _zoom; // Camera Zoom
        protected Matrix _transform; // Matrix Transform
        protected Vector2 _pos; // Camera Position
        protected float _rotation; // Camera Rotation
 
        public Camera2D()
        {
            _zoom = 0.8f;
            _rotation = 0.0f;
            _pos = Vector2.Zero;
        }
 
        /// <summary>
        /// This sets the field directly, so the 0.1 floor of Zoom does not apply here. Rotation and
        /// position stay at zero.
        /// </summary>
        public Camera2D(float zoom)
        {
            _zoom = zoom;
        }
 
        // Sets and gets zoom
        public float Zoom
        {
            get { return _zoom; }
            // The floor keeps the scale positive: 0.05 or -2 both become 0.1.
            set { _zoom = value; if (_zoom < 0.1f) _zoom = 0.1f; } // Negative zoom will flip image
        }
 
        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }
 
        // Auxiliary function to move the camera
        public void Move(Vector2 amount)
        {
            _pos += amount;
        }
 
        // Get position
        public Vector2 Position
        {
            get { return _pos; }
        }
 
        /// <summary>
        /// The order matters. Moving by -position puts the camera point at the origin, so rotation
        /// and zoom pivot around it; the last translation then places that point at offset.
        /// </summary>
        public Matrix GetTransformation(Vector2 offset)
        {
            _transform = Matrix.CreateTranslation(new Vector3(-_pos.X, -_pos.Y, 0)) *
                                         Matrix.CreateRotationZ(Rotation) *
                                         Matrix.CreateScale(new Vector3(Zoom, Zoom, 1)) *
                                         Matrix.CreateTranslation(new Vector3(offset.X, offset.Y, 0));
            return _transform;
        }
    }
}
