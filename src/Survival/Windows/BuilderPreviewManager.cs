/*
 * Places a construction preview on the build grid and decides whether that spot can be built on.
 * Show snaps the hit point to a grid position and rotation. It then checks support, wall or
 * platform fit, distance from the viewer, line of sight, free space, nearby enemies and water
 * height, shows the preview as right or wrong, and reports an icon. The placement, position,
 * rotation and construction are cached so that Accept builds exactly what was last previewed, and
 * does so only when that preview was acceptable.
 */
using Construct.Air;
using Construct.Logic;
using Construct.Model;
using Survival.Ever;
using Survival.Interfaces;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Windows
{
    public class BuilderPreviewManager
    {
        private readonly BuilderPreview _view;
        private readonly Building _building;
        private readonly Builder _builder;
        private readonly Coordinates _coordinates;
        private Air _placement;
        private Vector3 _position;
        private Quaternion _rotation;
        private Construction _construction;

        private bool _acceptable;

        public BuilderPreviewManager(BuilderPreview view, Building building, Builder builder, Coordinates coordinates)
        {
            _view = view;
            _building = building;
            _builder = builder;
            _coordinates = coordinates;
        }

        public BuilderPreview View => _view;

        /// <summary>
        /// Returns false and hides the preview when the spot is out of range or a water piece sits
        /// above y 0. Otherwise it returns true, and isCheck tells whether the spot passed every
        /// check.
        /// </summary>
        public bool Show(Vector3 position, Vector3 hit, Construction construction, out string icon, out bool isCheck)
        {
            _acceptable = false;
            _construction = construction;
            _placement = _construction.Placement;
            // Ground and Center placements must land on a platform cell; any other placement must
            // land on a wall cell.
            var ground = _placement == Construct.Air.Air.Ground || _placement == Construct.Air.Air.Center;

            _position = _coordinates.ToPosition(hit);
            var location = _coordinates.ToGrid(_position);
            _rotation = _coordinates.Orientation(location);
            bool support = false;
            
            var isBackgorundConnected = _building.IsGroundConnected(location, _placement);

            var isUnderWater = _construction.SectionType == SectionType.InWaterConnected ||
                               _construction.SectionType == SectionType.InWater;

            // Cells with Z at or below 0 count as background. The support rule differs for water
            // pieces on background cells, other background pieces, and cells above the background.
            var isBackground = location.Z <= 0;
            
            if (isBackground && isUnderWater != false)
            {
                // For water pieces on background cells, support only requires the cell to be
                // ground-connected.
                support = isBackgorundConnected;
            }
            else if (isBackground)
            {
                // A Center piece always needs real support from the builder. Other background
                // pieces count as supported when the cell is ground-connected and otherwise fall
                // back to real support.
                var isCenter = _construction.SectionType == SectionType.Center;
                var realSupport = _builder.HasSupport(_construction.GetSection(location, (int) _rotation.eulerAngles.y), _construction.SectionType);

                if (isCenter)
                {
                    support = realSupport;
                }
                else
                {
                    if (isBackgorundConnected) support = true;
                    else support = realSupport;
                }
            }
            else
            {
                var sectionType = _construction.SectionType;

                // Above the background, a Ground piece whose cell is not ground-connected is
                // checked as AirGround instead.
                if (!isBackgorundConnected && sectionType == SectionType.Ground)
                    sectionType = SectionType.AirGround;

                support = _builder.HasSupport(_construction.GetSection(location, (int) _rotation.eulerAngles.y), sectionType);
            }


            var assignment = !ground
                ? _coordinates.IsWall(location)
                : _coordinates.IsPlatform(location);

            // The distance runs from the given position to the snapped position. A distance of 0.3
            // or 4.5 units hides the preview, while 2 units goes on to the remaining checks.
            var distance = Vector3.Distance(position, _position);
            if (distance < 0.4f || distance > 4f)
            {
                _view.Hide();
                icon = "icon-empty";
                isCheck = false;
                return false;
            }

            var falseTarget = false;
            // The spot is marked as a false target when the first collider the ray hits within
            // that distance has "Door" in its GameObject name.
            if (Physics.Raycast(position, hit - position, out var ray, distance))
            {
                falseTarget = ray.transform.gameObject.name.Contains("Door");
            }

            _view.SetPositionForGizmo(hit);

            // Any collider on the Enemy layer within 0.25 units of the hit point rejects the spot.
            var boats = Physics.OverlapSphere(hit, .25f, LayerMask.GetMask("Enemy"));
            bool acceptBoat = boats.Length > 0;

            var fishingCheck = BoatOnTheWatter(_construction, _position);
            if (!fishingCheck)
            {
                _view.Hide();
                icon = "icon-empty";
                isCheck = false;
                return false;
            }
            
            // Every condition must hold for the preview to show as right. Otherwise Wrong is
            // shown, and Show still returns true.
            if (support && assignment != false && _building.IsEmpty(_position, _placement) && !falseTarget 
                    && fishingCheck != false && !acceptBoat)
            {
                _view.Right(_construction, _position, _rotation);
                _acceptable = true;
                icon = "function_icon_01";
                isCheck = true;
            }
            else
            {
                _view.Wrong(_construction, _position, _rotation);
                icon = "icon-empty";
                isCheck = false;
            }

            return true;
        }

        /// <summary>
        /// Rejects water pieces snapped above y 0; every other piece passes.
        /// </summary>
        private bool BoatOnTheWatter(Construction construction, Vector3 position)
        {
            var isWaterPiece = construction.SectionType == SectionType.InWaterConnected || 
                               construction.SectionType == SectionType.InWater;
            if (isWaterPiece && position.y > 0f)
            {
                return false;
            }

            return true;
        }

        public void Hide()
        {
            _view.Hide();
        }

        /// <summary>
        /// _acceptable resets at the start of each Show, so this builds only when the latest Show
        /// passed every check. It then returns the builder's result.
        /// </summary>
        public bool Accept()
        {
            return _acceptable && _builder.Create(_construction, _placement, _position, _rotation);
        }
    }
}
