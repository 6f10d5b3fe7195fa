using System.Collections.Generic;

/// <summary>
/// The localized strings resource as XmlSerializer reads it: one node a text, with a field for each
/// language code.
/// </summary>
public class XMLLocalizedStringContainer {
	public List<XMLLocalizedStringNode> xmlLocalizedStringNodes;
}

public class XMLLocalizedStringNode {
	public string id;
	public string en, de, fr, es, pt, it;
}
