using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Letter spacing effect for UI Text - offsets the vertices of each character to widen or narrow the spacing
    /// </summary>
    [AddComponentMenu("UI/Effects/Letter Spacing", 14)]
    public class LetterSpacing : BaseVertexEffect
    {
        /// <summary>
        /// Extra spacing in hundredths of the font size per character.
        /// </summary>
        [SerializeField]
        private float m_spacing = 0f;

        protected LetterSpacing()
        {}

        public float spacing
        {
            get { return this.m_spacing; }
            set
            {
                // An equal value skips the vertex rebuild.
                if (this.m_spacing == value)
                    return;
                this.m_spacing = value;
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }
        public override void ModifyVertices(List<UIVertex> verts)
        {
            if (!IsActive())
                return;
            
	        var text = GetComponent<Text>();
	        if (text == null) {
		        Debug.LogWarning("LetterSpacing: Missing Text component");
		        return;
	        }
	
	        // Split Text into lines...
	        string[] lines = text.text.Split('\n');
	
	        Vector3 pos;
	        // For example, spacing 10 with fontSize 40 gives 4 units per character.
	        float letterWidth = spacing * text.fontSize / 100f ;
	        float lineOffset = 0f;
	        int characterIndex=0; // character counter accounting for all lines

	        switch (text.alignment)
	        {
	            case TextAnchor.LowerLeft:
	            case TextAnchor.MiddleLeft:
	            case TextAnchor.UpperLeft:
	                lineOffset = 0f;
	                break;
	
	            case TextAnchor.LowerCenter:
	            case TextAnchor.MiddleCenter:
	            case TextAnchor.UpperCenter:
	                // Centred lines shift back by half the added width and right-aligned lines by
	                // all of it, so the anchor point stays put.
	                lineOffset = 0.5f;
	                break;
	
	            case TextAnchor.LowerRight:
	            case TextAnchor.MiddleRight:
	            case TextAnchor.UpperRight:
	                lineOffset = 1f;
	                break;
	        }	

	        // Iterate through the lines
	        for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++) { 
		        // Iterate through each character in the current line
		        string line = lines[lineIndex];
		        // For example, 5 characters, width 4, centred: the offset is 4*4*0.5 = 8, so the
		        // shifts are -8, -4, 0, 4, 8.
		        float xLineOffset = (line.Length-1) * letterWidth * lineOffset;
		        for (int charIndex=0;charIndex < line.Length; charIndex++) {
			        // Have to account for 4 verts for each previous character, including the new line characters
			        int index1 = characterIndex*4 + 0;
			        int index2 = characterIndex*4 + 1;
			        int index3 = characterIndex*4 + 2;
			        int index4 = characterIndex*4 + 3;
			        // Stops when the mesh has fewer quads than characters, such as text cut off by
			        // overflow.
			        if (index4 > verts.Count-1) { // Make sure we don't exceed the number of verticies available...
				        return;
			        }
			        // Update vertex positions
			        var v1 = verts[index1];
			        var v2 = verts[index2];
			        var v3 = verts[index3];
			        var v4 = verts[index4];
			        pos = Vector3.right * ((letterWidth*charIndex ) - xLineOffset );
			        v1.position += pos;
			        v2.position += pos;
			        v3.position += pos;
			        v4.position += pos;
			        verts[index1] = v1;
			        verts[index2] = v2;
			        verts[index3] = v3;
			        verts[index4] = v4;
			        characterIndex++; // Step to the next character
		        }
		        characterIndex++;//need to skip the character corresponding to the new line character, not apart of the actual text
	        }
	    }	
    }
}
