/*
 * Animates TextMeshPro glyph geometry on a coroutine. Every tenth of a second it copies each
 * visible character's four vertices into per-material arrays, passes them through a chain of
 * offsets and matrix transforms, and pushes the copies into the text meshes. Two things raise
 * hasTextChanged: the TEXT_CHANGED_EVENT subscription made in OnEnable, and a comparison against
 * the text captured when the coroutine starts. When it is raised, the loop resizes its copy arrays
 * to the current mesh sizes. Awake must run before Start, because the coroutine reads
 * m_TextComponent on its first line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class VertexBump : MonoBehaviour
{
    /// <summary>
    /// The TMP_Text on the same GameObject, fetched in Awake. Both the coroutine and the event
    /// filter compare against it.
    /// </summary>
    private TMP_Text m_TextComponent;

    /// <summary>
    /// Raised by the text-changed event or by the text comparison in the loop. It is cleared once
    /// copyOfVertices has been resized to match the meshes.
    /// </summary>
    private bool hasTextChanged;

    void Awake()
    {
        m_TextComponent = GetComponent<TMP_Text>();
    }

    public float AngleMultiplier = 1.0f;
    public float SpeedMultiplier = 1.0f;
    public float CurveScale = 1.0f;

    void OnEnable()
    {
        // The handler is added on enable and removed on disable, so a disabled component is not
        // called back.
        TMPro_EventManager.TEXT_CHANGED_EVENT.Add(ON_TEXT_CHANGED);
    }

    void OnDisable()
    {
        TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(ON_TEXT_CHANGED);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The coroutine loops forever and yields between passes.
        StartCoroutine(AnimateVertexColors());
    }


    void ON_TEXT_CHANGED(Object obj)
    {
        // The event is global and fires for any TMP object, so only changes to this component's
        // text count.
        if (obj == m_TextComponent)
            hasTextChanged = true;
    }

    IEnumerator AnimateVertexColors()
    {

        // Need to force the text object to be generated so we have valid data to work with right from the start.
        string str = m_TextComponent.text;
        m_TextComponent.ForceMeshUpdate();

        // textInfo is held as one reference for the whole loop; its characterInfo, lineInfo and
        // meshInfo are read from it on each pass.
        TMP_TextInfo textInfo = m_TextComponent.textInfo;
        Matrix4x4 matrix;

        // Starts empty, so the first pass (forced by hasTextChanged being true) allocates one
        // array per mesh.
        Vector3[][] copyOfVertices = new Vector3[0][];
    hasTextChanged = true;
        while (true)
        {
            // str holds the text read before the loop, so once the text differs, every later pass
            // reallocates the buffers.
            if (m_TextComponent.text != str)
            {
                hasTextChanged = true;
            }
            // Allocate new vertices
            if (hasTextChanged)
            {
                // The outer array only grows. If two materials drop to one, it keeps two slots and
                // the push loop below uses only the first.
                if (copyOfVertices.Length < textInfo.meshInfo.Length)
                {
                    copyOfVertices = new Vector3[textInfo.meshInfo.Length][];
                }

                for (int i = 0; i < textInfo.meshInfo.Length; i++)
                {
                    int length = textInfo.meshInfo[i].vertices.Length;
                    // Each inner array matches its mesh's vertex count, so vertexIndex + 3 of any
                    // visible character stays in range.
                    copyOfVertices[i] = new Vector3[length];
                }

                hasTextChanged = false;
            }

            int characterCount = textInfo.characterCount;

            // With no characters there is nothing to transform, so the loop polls again after a
            // quarter second without pushing meshes.
            if (characterCount == 0)
            {
                yield return new WaitForSeconds(0.25f);
                continue;
            }

            int lineCount = textInfo.lineCount;
            for (int l = 0; l < lineCount; l++)
            {
                int first = textInfo.lineInfo[l].firstCharacterIndex;
                int last = textInfo.lineInfo[l].lastCharacterIndex;
                // The pivot is the midpoint between the bottom-left of the line's first character
                // and the top-right of its last character.
                Vector3 botPivot = (textInfo.characterInfo[first].bottomLeft + textInfo.characterInfo[last].topRight) / 2;
                // Euler(0,0,0) is the identity rotation, so the rotation matrix below only
                // contributes its translation.
                Quaternion rotation = Quaternion.Euler(0, 0, 0);

                for (int i = first; i <= last; i++)
                {
                    // Invisible characters are skipped, so their slots in the copy keep their
                    // earlier values, which are zeros right after a reallocation.
                    if (!textInfo.characterInfo[i].isVisible)
                        continue;


                    int materialIndex = textInfo.characterInfo[i].materialReferenceIndex;
                    int vertexIndex = textInfo.characterInfo[i].vertexIndex;
                    // Each character's quad sits in the vertex array of its material's mesh, at
                    // four consecutive entries starting at vertexIndex.
                    Vector3[] vertices = textInfo.meshInfo[materialIndex].vertices;

                    // Corners 0 and 2 are diagonal, so their average is the quad's centre.
                    Vector3 tp = (vertices[vertexIndex + 0] + vertices[vertexIndex + 2]) / 2;


                    // Adds the character index to the centre's y. The same tp is subtracted before
                    // the matrix and added back after it, and that matrix has unit scale, so the
                    // value of tp cancels out.
                    tp += new Vector3(0, (float)i, 0);

                    // apply offset to all the vertices
                    copyOfVertices[materialIndex][vertexIndex + 0] = vertices[vertexIndex + 0] - tp;
                    copyOfVertices[materialIndex][vertexIndex + 1] = vertices[vertexIndex + 1] - tp;
                    copyOfVertices[materialIndex][vertexIndex + 2] = vertices[vertexIndex + 2] - tp;
                    copyOfVertices[materialIndex][vertexIndex + 3] = vertices[vertexIndex + 3] - tp;

                    float x = 1;

                    // With x at 1, this matrix has unit scale and no rotation, so it moves each
                    // corner by Vector3.one. For example, a corner at (10,5,0) minus tp, through
                    // the matrix, plus tp ends at (11,6,1).
                    matrix = Matrix4x4.TRS(Vector3.one, Quaternion.identity, Vector3.one * x);

                    copyOfVertices[materialIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 0]);
                    copyOfVertices[materialIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 1]);
                    copyOfVertices[materialIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 2]);
                    copyOfVertices[materialIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 3]);


                    copyOfVertices[materialIndex][vertexIndex + 0] = copyOfVertices[materialIndex][vertexIndex + 0] + tp;
                    copyOfVertices[materialIndex][vertexIndex + 1] = copyOfVertices[materialIndex][vertexIndex + 1] + tp;
                    copyOfVertices[materialIndex][vertexIndex + 2] = copyOfVertices[materialIndex][vertexIndex + 2] + tp;
                    copyOfVertices[materialIndex][vertexIndex + 3] = copyOfVertices[materialIndex][vertexIndex + 3] + tp;

                    copyOfVertices[materialIndex][vertexIndex + 0] = copyOfVertices[materialIndex][vertexIndex + 0] - botPivot;
                    copyOfVertices[materialIndex][vertexIndex + 1] = copyOfVertices[materialIndex][vertexIndex + 1] - botPivot;
                    copyOfVertices[materialIndex][vertexIndex + 2] = copyOfVertices[materialIndex][vertexIndex + 2] - botPivot;
                    copyOfVertices[materialIndex][vertexIndex + 3] = copyOfVertices[materialIndex][vertexIndex + 3] - botPivot;


                    // This matrix also translates by Vector3.one, and the pivot is subtracted
                    // before it and added after it. As a result, each corner ends two units
                    // further along every axis than in the source vertices.
                    matrix = Matrix4x4.TRS(Vector3.one, rotation, Vector3.one);

                    copyOfVertices[materialIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 0]);
                    copyOfVertices[materialIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 1]);
                    copyOfVertices[materialIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 2]);
                    copyOfVertices[materialIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 3]);

                    copyOfVertices[materialIndex][vertexIndex + 0] = copyOfVertices[materialIndex][vertexIndex + 0] + botPivot;
                    copyOfVertices[materialIndex][vertexIndex + 1] = copyOfVertices[materialIndex][vertexIndex + 1] + botPivot;
                    copyOfVertices[materialIndex][vertexIndex + 2] = copyOfVertices[materialIndex][vertexIndex + 2] + botPivot;
                    copyOfVertices[materialIndex][vertexIndex + 3] = copyOfVertices[materialIndex][vertexIndex + 3] + botPivot;
                    

                }
            }

            // Push changes into meshes
            for (int i = 0; i < textInfo.meshInfo.Length; i++)
            {
                // Assigning mesh.vertices and calling UpdateGeometry for each material index makes
                // the text show the transformed copies.
                textInfo.meshInfo[i].mesh.vertices = copyOfVertices[i];
                m_TextComponent.UpdateGeometry(textInfo.meshInfo[i].mesh, i);

            }

            // Passes run every 0.1 seconds, not every frame.
            yield return new WaitForSeconds(0.1f);
        }
    }
}
