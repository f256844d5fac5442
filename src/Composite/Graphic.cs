/*
 * A UI component that holds the pieces of a composite graphic: a shape, a fill and two blend modes
 * as serialized interface references, plus hidden MonoBehaviour fields, alpha and edge values,
 * size-change callbacks and two render textures for derived classes.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Composite
{
  [ AddComponentMenu( "Composite/Mono Graphics" ) ]
  public class Graphic : UIBehaviour
  {
    
    public Action   onWidthChanged;
    public Action   onHeightChanged;

    /// <summary>
    /// SerializeReference lets Unity serialize these interface-typed fields by their concrete
    /// class, which plain SerializeField cannot do.
    /// </summary>
    [ SerializeReference ]
    public IShape shape;
    [ SerializeReference ]
    public IFill fill;
    [ SerializeReference ]
    public IBlend fieldBlendMode;
    [ SerializeReference ]
    public IBlend graphicBlendMode   = new BlendTest();
    public float  alpha;

    [ SerializeField ]
    [ HideInInspector ] 
    private MonoBehaviour _shape;
    
    [ SerializeField ]
    [ HideInInspector ]
    private MonoBehaviour _fill;
    
    [ SerializeField ]
    [ HideInInspector ]
    private MonoBehaviour _fieldBlendMode;
    
    [ SerializeField ]
    [ HideInInspector ]
    private MonoBehaviour _graphicBlendMode;

    public float edge = 0;

    protected float                 _width;
    protected float                 _height;
    protected RenderTexture         _distanceFieldTexture;
    protected RenderTexture         _compositeTexture;
  }
}
