/*
 * Builds an invisible wall of four edge colliders around the play area once, at Start. Each edge
 * is taken from camera screen coordinates. Bottom and right margins from GameManager leave a band
 * free of walls. The Left, Right, Top and Bottom properties read those edges back as world
 * coordinates, so they hold only after Start has set the points.
 */
using UnityEngine;
using SelvoRa.Misc;
using SelvoRa.Colors;

namespace SelvoRa
{
    public class BlockerManager : Singleton<BlockerManager>
    {
        [SerializeField, Tooltip("The main camera.")]
        private Camera _camera = null;

        [Header("Screen Blockers")]
        [SerializeField, Tooltip("Edge collider used to define left screen borders.")]
        private EdgeCollider2D _screenEdgeBlockerLeft = null;
        [SerializeField, Tooltip("Edge collider used to define right screen borders.")]
        private EdgeCollider2D _screenEdgeBlockerRight = null;
        [SerializeField, Tooltip("Edge collider used to define top screen borders.")]
        private EdgeCollider2D _screenEdgeBlockerTop = null;
        [SerializeField, Tooltip("Edge collider used to define bottom screen borders.")]
        private EdgeCollider2D _screenEdgeBlockerBottom = null;

        #region MonoBehaviour
        private void Start()
        {
            CreateScreenEdgeCollider();
        }
        #endregion

        #region Getter/Setter
        /// <summary>
        /// Both points of each edge share the same coordinate on this axis, so reading the first
        /// point is enough.
        /// </summary>
        public float Left
        {
            get { return _screenEdgeBlockerLeft.points[0].x; }
        }

        public float Right
        {
            get { return _screenEdgeBlockerRight.points[0].x; }
        }

        public float Top
        {
            get { return _screenEdgeBlockerTop.points[0].y; }
        }

        public float Bottom
        {
            get { return _screenEdgeBlockerBottom.points[0].y; }
        }
        #endregion

        private void CreateScreenEdgeCollider()
        {
            // The margins are used as screen pixels; for example, with pixelWidth 1080 and a right
            // margin of 200, the right wall sits at screen x 880.
            float bottom = Singleton<GameManager>.Instance.ScreenBottomMargin;
            float right = Singleton<GameManager>.Instance.ScreenRightMargin;

            // Bottom.
            Vector2[] points = new Vector2[2];
            // The edges form a closed loop: bottom-left to bottom-right, up to top-right, across
            // to top-left, and back down, with each edge starting where the last one ended. The
            // points array is refilled for each edge.
            points[0] = _camera.ScreenToWorldPoint(new Vector3(0.0f, bottom, _camera.nearClipPlane));
            points[1] = _camera.ScreenToWorldPoint(new Vector3(_camera.pixelWidth - right, bottom, _camera.nearClipPlane));
            _screenEdgeBlockerBottom.points = points;

            // Right.
            points[0] = _camera.ScreenToWorldPoint(new Vector3(_camera.pixelWidth - right, bottom, _camera.nearClipPlane));
            points[1] = _camera.ScreenToWorldPoint(new Vector3(_camera.pixelWidth - right, _camera.pixelHeight, _camera.nearClipPlane));
            _screenEdgeBlockerRight.points = points;

            // Top.
            points[0] = _camera.ScreenToWorldPoint(new Vector3(_camera.pixelWidth - right, _camera.pixelHeight, _camera.nearClipPlane));
            points[1] = _camera.ScreenToWorldPoint(new Vector3(0.0f, _camera.pixelHeight, _camera.nearClipPlane));
            _screenEdgeBlockerTop.points = points;

            // Left.
            points[0] = _camera.ScreenToWorldPoint(new Vector3(0.0f, _camera.pixelHeight, _camera.nearClipPlane));
            points[1] = _camera.ScreenToWorldPoint(new Vector3(0.0f, bottom, _camera.nearClipPlane));
            _screenEdgeBlockerLeft.points = points;
        }
    }
}
