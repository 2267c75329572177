/*
 * Plays a sprite sheet by stepping the main texture offset through a _uvTieX by _uvTieY grid at
 * _fps, row by row from the top. Start sizes one cell and Update moves only on frame change.
 */
using UnityEngine;
public class AnimatedTextureUVs : MonoBehaviour {
public int _uvTieX = 1;
public int _uvTieY = 1;
public int _fps = 10;
private int _lastIndex = -1;
private Vector2 _size;
private Renderer _renderer;
private void Start()
{
_size = new Vector2(1f / _uvTieX, 1f / _uvTieY);
_renderer = GetComponent<Renderer>();
if (_renderer == null) { enabled = false; }
}
void Update()
{
int index = (int)(Time.timeSinceLevelLoad * _fps) % (_uvTieX * _uvTieY);
if (index != _lastIndex)
{
int uIndex=index % _uvTieX;
int vIndex = index / _uvTieX;
// Example: a 4x2 grid at index 5 gives u=1, v=1, offset (0.25, 0).
Vector2 offset = new Vector2((uIndex * _size.x),(1f- _size.y - (vIndex * _size.y)));
_renderer.material.SetTextureOffset("_MainTex", offset);
_renderer.material.SetTextureScale("_MainTex", _size);
_lastIndex = index;
}
}
}
