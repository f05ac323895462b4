namespace Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat
{
/// <remarks/>
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norlebex.com/PhonemeTest")]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
public enum PhonemeType {
    
    /// <remarks/>
    B,
    
    /// <remarks/>
    D,
    
    /// <remarks/>
    F,
    
    /// <remarks/>
    G,
    
    /// <remarks/>
    H,
    
    /// <remarks/>
    J,
    
    /// <remarks/>
    K,
    
    /// <remarks/>
    L,
    
    /// <remarks/>
    M,
    
    /// <remarks/>
    N,
    
    /// <remarks/>
    P,
    
    /// <remarks/>
    R,
    
    /// <remarks/>
    S,
    
    /// <remarks/>
    S5,
    
    /// <remarks/>
    S533,
    
    /// <remarks/>
    S566,
    
    /// <remarks/>
    S6,
    
    /// <remarks/>
    S6org,
    
    /// <remarks/>
    S9,
    
    /// <remarks/>
    S9org,
    
    /// <remarks/>
    Sch,
    
    /// <remarks/>
    Sch3,
    
    /// <remarks/>
    Sch3org,
    
    /// <remarks/>
    Sch5,

    /// <remarks/>
    Sch5org,
    
    /// <remarks/>
    T,
    
    /// <remarks/>
    TH,
    
    /// <remarks/>
    V,
    
    /// <remarks/>
    Z,
    
    /// <remarks/>
    A,
    
    /// <remarks/>
    AE,
    
    /// <remarks/>
    E,
    
    /// <remarks/>
    I,
    
    /// <remarks/>
    O,
    
    /// <remarks/>
    OE,
    
    /// <remarks/>
    U,
    
    /// <remarks/>
    UE,
}
}
