/*
 * Exposes the public entry points of the wcfdi serviced component for CFDI invoice XML. They
 * extract the stamp (timbre) data and build a verification QR image, cancel, query and fetch
 * stamps, seal an original string or an XML file, validate seals, re-encode a file to UTF-8 and
 * fill in certificate attributes. Most public methods follow one pattern: refuse with 1600 unless
 * initwcfdi has set initproy, test the configured serial, call clearValues, resolve the XML path,
 * check the RFC, then hand off to a worker method. The handoff goes through shared fields such as
 * myxml, _RFC, myuuid and mysealed. The result code is kept in myerror while text accumulates in
 * mycerror; whenever a worker leaves mycerror non-empty, the method replaces the code with its own
 * failure number.
 */
using System.EnterpriseServices;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using System.ServiceModel;
using GarraRia.WS;

namespace garraRia
{
public partial class wcfdi:ServicedComponent
{
    // extracts the timbre from the xml file
    public int doextraetimbrexml(string myxml = "", bool lMessage = false)
    {
    	// Codes 67 to 70 return early at their stage; 71 and 72 are set near the end without
    	// returning, so the later one wins.
    	string	    cadenaqr;

	    cadenaqr = "";
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return 1600;
	    } //if(!initproy)
    
	    clearValues();
		this.myxml	= (String.IsNullOrEmpty(myxml) ? cfilexml : myxml);
		// Path rule used throughout: a name with a backslash after its first character is taken as
		// a full path, otherwise mypathxml is prefixed. For example C:\data\a.xml is used as is,
		// while a.xml becomes mypathxml + a.xml.
		if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml)) {
			myerror		= 67;
			return myerror;
		} //if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml))
		// checkxmlrfc runs before _RFC is tested; 68 means the read itself failed, 69 that no RFC
		// came out of it, and 70 that the configuration rejected that RFC.
		if(!checkxmlrfc()) {
			myerror		= 68;
			return myerror;
		} //if(!checkxmlrfc())
		if(string.IsNullOrEmpty(_RFC)) {
			myerror		= 69;
			return myerror;
		} //if(string.IsNullOrEmpty(_RFC))
	    if(!checkconfigrfc(_RFC)) {
			myerror		= 70;
			return myerror;
		} //if(!checkconfigrfc(_RFC))

		// The QR text is only built when extraetimbre succeeds. nombreqrcode is called for its
		// side effect of defaulting cfilebidimensional; its returned name is discarded here.
		if(extraetimbre(this.myxml) == true) {
		    nombreqrcode();
            // Builds the tax authority's verification query. id is the UUID, re the issuer RFC
            // from configuration, rr the receiver RFC, and tt the total as trimmed by
            // extraetimbre, so 1234.5 arrives as 1234.50.
            cadenaqr = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?";  
            cadenaqr = cadenaqr + "&id=" + myuuid;
            cadenaqr = cadenaqr + "&re=" + checkconfigitem("rfc", true); //RFC EMISOR
            cadenaqr = cadenaqr + "&rr=" + receptorrfc; //RFC RECEPTOR
            cadenaqr = cadenaqr + "&tt=" + totalroot; //TOTAL DESDE XML
            // fe carries the last eight characters of SelloCFD, which extraetimbre stored in
            // mysealed.
            cadenaqr = cadenaqr + "&fe=" + mysealed.Substring(mysealed.Length - 8, 8); // ULTIMOS 8 

            // FastQRCode writes the bitmap to cfilebidimensional, the path nombreqrcode just
            // defaulted, and convertjpeg runs only after that file is written.
            FastQRCode(cadenaqr, cfilebidimensional);

            convertjpeg();
		} //if(extraetimbre(this.myxml) == true)
		// mytimbrado is recomputed from the UUID, so a failed extraction leaves it false even
		// though extraetimbre sets it true on success.
		mytimbrado = !String.IsNullOrEmpty(myuuid);		

		// These checks do not return, so a non-empty mycerror turns an earlier 71 into 72.
		if(string.IsNullOrEmpty(myuuid)) {
			myerror	= 71;
		} //if(String.IsNullOrEmpty(myuuid))
		if(!string.IsNullOrEmpty(mycerror)) {
			myerror	= 72;
		} //if(!string.IsNullOrEmpty(mycerror))
		// The non-short-circuit & still evaluates both sides; the created file is reported only
		// when the call ends with code 0.
		if(lMessage == true & myerror == 0) {
			mycerror += "Archivo creado:\n\r";
			mycerror += cfilebidimensional + "\n\r";
		} //if(lMessage == true) 
		return myerror;
    } //doextraetimbrexml
    
    /// <summary>
    /// Same flow as doextraetimbrexml, but through checkxmlrfc32 and extraetimbre32. The results of
    /// checkxmlrfc32 and checkconfigrfc are not tested, so only a missing file (67) returns before
    /// extraction; codes 71 and 72 follow the same rules.
    /// </summary>
    public int doextraetimbrexml32(string myxml = "", bool lMessage = false)
    {
    	string	    cadenaqr;

	    cadenaqr = "";
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return 1600;
	    } //if(!initproy)
    
	    clearValues();
		this.myxml	= (String.IsNullOrEmpty(myxml) ? cfilexml : myxml);
		if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml)) {
			myerror		= 67;
			return myerror;
		} //if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml))
		checkxmlrfc32();
	    checkconfigrfc(_RFC);

		if(extraetimbre32(this.myxml) == true) {
		    nombreqrcode();
            cadenaqr = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?";  
            cadenaqr = cadenaqr + "&id=" + myuuid;
            cadenaqr = cadenaqr + "&re=" + checkconfigitem("rfc", true); //RFC EMISOR
            cadenaqr = cadenaqr + "&rr=" + receptorrfc; //RFC RECEPTOR
            cadenaqr = cadenaqr + "&tt=" + totalroot; //TOTAL DESDE XML
            cadenaqr = cadenaqr + "&fe=" + mysealed.Substring(mysealed.Length - 8, 8); // ULTIMOS 8 

            FastQRCode(cadenaqr, cfilebidimensional);

            convertjpeg();
		} //if(extraetimbre32(this.myxml) == true)
		mytimbrado = !String.IsNullOrEmpty(myuuid);		

		if(string.IsNullOrEmpty(myuuid)) {
			myerror	= 71;
		} //if(String.IsNullOrEmpty(myuuid))
		if(!string.IsNullOrEmpty(mycerror)) {
			myerror	= 72;
		} //if(!string.IsNullOrEmpty(mycerror))
		if(lMessage == true & myerror == 0) {
			mycerror += "Archivo creado:\n\r";
			mycerror += cfilebidimensional + "\n\r";
		} //if(lMessage == true) 
		return myerror;
    } //doextraetimbrexml32

    /// <summary>
    /// Cancels a stamp either by a given UUID or through the XML file. The parameter myuuid shadows
    /// the field, so the branch test and the flag passed to CancelarTimbrado read the argument, not
    /// this.myuuid.
    /// </summary>
    public int docancelatimbrado(string myxml = "", string myuuid = "")
    {
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return 1600;
	    } //if(!initproy)
	    // The serial is tested against this service's name and the general name before any state
	    // is cleared; a refusal returns 1500 without touching myerror.
	    if(checkconfigitem("serial", true).IndexOf("cancelatimbrado") == 0 & checkconfigitem("serial", true).IndexOf("todo") == 0) {
	    	mycerror += "El servicio no está disponible para la configuración actual...\n\r";
	    	return 1500;
	    } //if(checkconfigitem("serial", true)...)
    
	    clearValues();
	    if(String.IsNullOrEmpty(myuuid)) {
		    // With no UUID given, the XML file is the source: 62 marks a missing file and 63 a
		    // failed RFC read.
		    this.myxml	= String.IsNullOrEmpty(myxml) ? cfilexml : myxml;
		    if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml)) {
		    	myerror	= 62;
		    	return myerror;
		    } //if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml))
		    if(!checkxmlrfc()) {
		    	myerror	= 63;
		    	return myerror;
		    } //if(!checkxmlrfc())
		} else {
			// With a UUID given, the XML is skipped and the RFC comes from configuration instead.
			this.myuuid = myuuid;
			_RFC = checkconfigitem("rfc", true);			
		} //if(String.IsNullOrEmpty(myuuid))
		if(string.IsNullOrEmpty(_RFC)) {
			myerror	= 64;
			return myerror;
		} //if(string.IsNullOrEmpty(_RFC))
	    if(!checkconfigrfc(_RFC)) {
			myerror	= 65;
			return myerror;
		} //if(!checkconfigrfc(_RFC))

		// true is passed when a UUID argument was supplied, false when the XML path was used.
		CancelarTimbrado(!String.IsNullOrEmpty(myuuid));
		if(!String.IsNullOrEmpty(mycerror)) {
			myerror	= 66;
		} //if(!string.IsNullOrEmpty(mycerror))
		return myerror;			
    } //docancelatimbrado
    
    // cancels a timbrado by uuid without checking rfc and serial num
    public int domycancelatimbrado(string rfc = "", string uuid = "")
    {
    	// Skips the initproy, serial and RFC configuration checks and does not call clearValues;
    	// only myerror and mycerror are reset, so other fields keep whatever an earlier call left.
    	// INTEGRATOR_ID stays overwritten for later calls on this instance.
    	INTEGRATOR_ID = "00000000-0000-0000-0000-000000000000";
    	
	    myerror				= 0;
	    mycerror			= "";	    
		myuuid = uuid;
		_RFC = rfc;

        // Passes false when uuid is empty, matching the flag docancelatimbrado uses for its XML
        // path.
        CancelarTimbrado(!String.IsNullOrEmpty(myuuid));
		if(!String.IsNullOrEmpty(mycerror)) {
			myerror	= 66;
		} //if(!string.IsNullOrEmpty(mycerror))
		return myerror;			
    } //domycancelatimbrado
    
     /// <summary>
     /// Uses the same validation chain as the other XML-based methods, with codes 73 to 76.
     /// CancelarSelloTimbrado then works from the fields that chain filled, and 77 reports any
     /// error text it leaves.
     /// </summary>
     public int docancelasellotimbrado(string myxml = "")
    {
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return 1600;
	    } //if(!initproy)
	    if(checkconfigitem("serial", true).IndexOf("cancelasellotimbrado") == 0 & checkconfigitem("serial", true).IndexOf("todo") == 0) {
	    	mycerror += "El servicio no está disponible para la configuración actual...\n\r";
	    	return 1500;
	    } //if(checkconfigitem("serial", true)...)

		clearValues();
		this.myxml	= String.IsNullOrEmpty(myxml) ? cfilexml : myxml;
		if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml)) {
		   	myerror	= 73;
		   	return myerror;
		} //if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml))
		if(!checkxmlrfc()) {
		    myerror	= 74;
		    return myerror;
		} //if(!checkxmlrfc())
		if(string.IsNullOrEmpty(_RFC)) {
			myerror	= 75;
			return myerror;
		} //if(string.IsNullOrEmpty(_RFC))
	    if(!checkconfigrfc(_RFC)) {
			myerror	= 76;
			return myerror;
		} //if(!checkconfigrfc(_RFC))

		CancelarSelloTimbrado();
		if(!string.IsNullOrEmpty(mycerror)) {
			myerror	= 77;
		} //if(!string.IsNullOrEmpty(mycerror))
		return myerror;			
    } //docancelasellotimbrado
    
    /// <summary>
    /// Seals a caller-supplied original string. The issuer RFC and the password come from
    /// configuration, and the key file name is fixed here; only the string itself comes from the
    /// argument.
    /// </summary>
    public int dosellado(string cadenaOriginal = "")
    {
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return 1600;
	    } //if(!initproy)
	    if(checkconfigitem("serial", true).IndexOf("sellado") == 0 & checkconfigitem("serial", true).IndexOf("todo") == 0) {
	    	mycerror += "El servicio no está disponible para la configuración actual...\n\r";
	    	return 1500;
	    } //if(checkconfigitem("serial", true)...)
    	
		clearValues();
		
		_RFC			= checkconfigitem("rfc", true);
		mycadenaoriginal= cadenaOriginal;
		mypfx			= "norvovo.pfx";
		mypsw			= checkconfigitem("contrasenia", true);
		// The key file is looked up in mypathbin, not in the XML folder.
		if(!System.IO.File.Exists(this.mypathbin + this.mypfx)) {
		    myerror	= 78;
		    return myerror;
		} //if(!System.IO.File.Exists(this.mypathbin + this.mypfx))
		if(string.IsNullOrEmpty(this.mycadenaoriginal)) {
		    myerror	= 79;
		    return myerror;
		} //if(string.IsNullOrEmpty(this.mycadenaoriginal))		
		if(string.IsNullOrEmpty(_RFC)) {
			myerror	= 80;
			return myerror;
		} //if(string.IsNullOrEmpty(_RFC))
		if(string.IsNullOrEmpty(mypsw)) {
			myerror	= 81;
			return myerror;
		} //if(string.IsNullOrEmpty(mypsw))
		// Case-sensitive substring test anywhere in the string, so text that never mentions the
		// configured RFC is refused with 82 before any signing.
		if(this.mycadenaoriginal.IndexOf(_RFC) < 0) {
			myerror	= 82;
			return myerror;
		} //if(this.mycadenaoriginal.IndexOf(_RFC) < 0)
		
		// selladoFirma reports through mysealed and mycerror; 84 overrides 83 when an empty seal
		// and error text occur together.
		selladoFirma();
		if(String.IsNullOrEmpty(mysealed)) {
			myerror	= 83;
		} //if(String.IsNullOrEmpty(mysealed))
		if(!string.IsNullOrEmpty(mycerror)) {
			myerror	= 84;
		} //if(!string.IsNullOrEmpty(mycerror))
		return myerror;			
    } //dosellado
    
    /// <summary>
    /// Seals an XML file in place with the fixed key file and the configured password, after
    /// checking that the file exists (85), that the key exists (86), that the RFC read succeeds
    /// (87) and that a password is configured (88).
    /// </summary>
    public int doautosellado(string myxml = "")
    {
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return 1600;
	    } //if(!initproy)
	    if(checkconfigitem("serial", true).IndexOf("autosellado") == 0 & checkconfigitem("serial", true).IndexOf("todo") == 0) {
	    	mycerror += "El servicio no está disponible para la configuración actual...\n\r";
	    	return 1500;
	    } //if(checkconfigitem("serial", true)...)
    	
		clearValues();
		
		this.myxml	= String.IsNullOrEmpty(myxml) ? cfilexml : myxml;
		mypfx		= "norvovo.pfx";
		mypsw		= checkconfigitem("contrasenia", true);
		if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml)) {
		    // This is the only existence check here that also writes the full resolved path into
		    // mycerror.
		    mycerror += "Archivo XML no existe: " + (this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml + "\n\r";
		    myerror	= 85;
		    return myerror;
		} //if(!System.IO.File.Exists(this.myxml))
		if(!System.IO.File.Exists(this.mypathbin + this.mypfx)) {
		    myerror	= 86;
		    return myerror;
		} //if(!System.IO.File.Exists(this.mypathbin + this.mypfx))
		if(!checkxmlrfc()) {
		    myerror	= 87;
		    return myerror;
		} //if(!checkxmlrfc())
		if(string.IsNullOrEmpty(mypsw)) {
			myerror	= 88;
			return myerror;
		} //if(string.IsNullOrEmpty(mypsw))
		
		// Unlike dosellado, an empty seal returns 90 at once; 91 is only reached when a seal
		// exists but error text was left.
		autoselladoFirma();
		if(String.IsNullOrEmpty(mysealed)) {
			myerror	= 90;
			return myerror;
		} else if(!string.IsNullOrEmpty(mycerror)) {
			myerror	= 91;
			return myerror;
		} //if(String.IsNullOrEmpty(mysealed))
		return myerror;			
    } //doautosellado
    
    /// <summary>
    /// Re-signs the original string built from the XML and compares it with the file's Sello
    /// attribute; true means the recomputed seal matches exactly. It checks no initproy and calls
    /// no clearValues, and an empty argument returns false before any field is touched.
    /// </summary>
    public Boolean validaXml(string xml = "")
    {
    	if(String.IsNullOrEmpty(xml)) return false;

    	Boolean 		valresult;
    	string			hSello;

    	valresult	= false;
    	try {
	        this.myxml	= xml;
	        mypsw		= checkconfigitem("contrasenia", true);
	        // mycadenaoriginal is replaced by ConvertXML's result; an empty result adds a message
	        // and returns false.
	        mycadenaoriginal = ConvertXML();
            
	        if (!string.IsNullOrEmpty(mycadenaoriginal)) {
	            // mypfx is not assigned here, so the key file is whatever the field already names,
	            // combined with mypathbin and opened with the configured password.
	            System.Security.Cryptography.X509Certificates.X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(mypathbin + mypfx, mypsw, System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable);
	            System.Security.Cryptography.RSACryptoServiceProvider Key = (System.Security.Cryptography.RSACryptoServiceProvider)cert.PrivateKey;
	
	            // Copying the exported parameters into a fresh provider lets SignData use SHA-256
	            // even when the certificate's own key lives in a provider type that lacks it.
	            System.Security.Cryptography.RSACryptoServiceProvider RSA = new System.Security.Cryptography.RSACryptoServiceProvider();
	            RSA.ImportParameters(Key.ExportParameters(true));
	
	            // PKCS#1 v1.5 signature over the UTF-8 bytes with SHA-256, base64-encoded next to
	            // match the format of the Sello attribute.
	            byte[] array = RSA.SignData(System.Text.Encoding.UTF8.GetBytes(mycadenaoriginal), "SHA256");
                mycodesha	= GarraRia.WS.Seguridad.Generador.GetSHA256(mycadenaoriginal);
	            mysealed = Convert.ToBase64String(array);
	            hSello	= extraexml(xml, "Sello");
	            // Exact string comparison: any extra whitespace or line break in the stored Sello
	            // makes the result false.
	            if(mysealed.Equals(hSello)) valresult = true;
	        } else {
	        	mycerror	+= "La cadena original está vacía, verifique...";
	        	mycerror	+= "\r\n";
	        } //if (!string.IsNullOrEmpty(mycadenaoriginal))
	    	} catch(Exception e) {
	    		mycerror	+= e.Message;
	    		mycerror	+= "\r\n";
	    	} //try

        return valresult;
    } //validaXml
    
    /// <summary>
    /// Checks a base64 seal against an original string with the certificate's public key: it hashes
    /// the UTF-8 bytes with SHA-256 and verifies the PKCS#1 signature on that hash. It touches no
    /// fields; a malformed base64 seal throws FormatException to the caller rather than returning
    /// false.
    /// </summary>
    public Boolean validaSello(System.Security.Cryptography.X509Certificates.X509Certificate2 cert, string sello, string cadenaOriginal)
    {
   		System.Security.Cryptography.RSACryptoServiceProvider cryptoKey = (System.Security.Cryptography.RSACryptoServiceProvider) cert.PublicKey.Key;
   		byte[] originalBytes	= System.Text.Encoding.UTF8.GetBytes(cadenaOriginal);
		System.Security.Cryptography.SHA256CryptoServiceProvider SHA256 = new System.Security.Cryptography.SHA256CryptoServiceProvider();
   		byte[] hash = SHA256.ComputeHash(originalBytes);
		//convert the Base64 string from the XML to binary
		byte[] sealedBytes = Convert.FromBase64String(sello);
		//verify the sealed bytes against the hashed bytes
		if(!cryptoKey.VerifyHash(hash, System.Security.Cryptography.CryptoConfig.MapNameToOID("SHA256"), sealedBytes)) return false;
   			
		return true;
    } //validaSello

    /// <summary>
    /// Status query driven by an XML file. After the usual checks (73 to 76), extraexmluuid runs
    /// first so that EstatusTimbrado has the UUID from the file; any error text becomes 98.
    /// </summary>
    public int doestatustimbradoxml(string myxml = "")
    {
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return 1600;
	    } //if(!initproy)
	    if(checkconfigitem("serial", true).IndexOf("estatustimbrado") == 0 & checkconfigitem("serial", true).IndexOf("todo") == 0) {
	    	mycerror += "El servicio no está disponible para la configuración actual...\n\r";
	    	return 1500;
	    } //if(checkconfigitem("serial", true)...)

		clearValues();
		this.myxml	= String.IsNullOrEmpty(myxml) ? cfilexml : myxml;
		if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml)) {
		   	myerror	= 73;
		   	return myerror;
		} //if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml))
		if(!checkxmlrfc()) {
		    myerror	= 74;
		    return myerror;
		} //if(!checkxmlrfc())
		if(string.IsNullOrEmpty(_RFC)) {
			myerror	= 75;
			return myerror;
		} //if(string.IsNullOrEmpty(_RFC))
	    if(!checkconfigrfc(_RFC)) {
			myerror	= 76;
			return myerror;
		} //if(!checkconfigrfc(_RFC))

		extraexmluuid();		
		EstatusTimbrado();
		if(!string.IsNullOrEmpty(mycerror)) {
			myerror	= 98;
		} //if(!string.IsNullOrEmpty(mycerror))
		return myerror;			
    } //doestatustimbradoxml
    
    /// <summary>
    /// Status query by transaction id or UUID, with the RFC taken from configuration instead of a
    /// file.
    /// </summary>
    public int doestatustimbrado(long transactionid = 0, string uuid = "")
    {
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return 1600;
	    } //if(!initproy)
	    if(checkconfigitem("serial", true).IndexOf("estatustimbrado") == 0 & checkconfigitem("serial", true).IndexOf("todo") == 0) {
	    	mycerror += "El servicio no está disponible para la configuración actual...\n\r";
	    	return 1500;
	    } //if(checkconfigitem("serial", true)...)
	    
	    clearValues();
	    _RFC		= checkconfigitem("rfc", true);
	    mytransactionid	= transactionid;
	    myuuid	= uuid;
	    // At least one identifier is required: 0 with an empty UUID returns 95, while a nonzero id
	    // alone or a UUID alone both continue.
	    if(mytransactionid == 0 & String.IsNullOrEmpty(myuuid)) {
	    	myerror	= 95;
	    	return myerror;
	    } //if(mytransactionid == 0 & String.IsNullOrEmpty(myuuid))
	    if(string.IsNullOrEmpty(_RFC)) {
			myerror	= 96;
			return myerror;
		} //if(string.IsNullOrEmpty(_RFC))

		EstatusTimbrado();
		if(!string.IsNullOrEmpty(mycerror)) {
			myerror	= 98;
		} //if(!string.IsNullOrEmpty(mycerror))
		return myerror;			
    } //doestatustimbrado
    
    // queries the status of a timbrado by uuid without checking rfc and serial num
    public int domyestatustimbrado(string rfc = "", string uuid = "")
    {
    	// Like domycancelatimbrado, this bypasses initproy, serial and configuration checks and
    	// resets only myerror and mycerror before the query; INTEGRATOR_ID stays overwritten
    	// afterwards.
    	INTEGRATOR_ID = "00000000-0000-0000-0000-000000000000";
    	
	    myerror				= 0;
	    mycerror			= "";	    
		myuuid = uuid;
		_RFC = rfc;

		EstatusTimbrado();
		if(!string.IsNullOrEmpty(mycerror)) {
			myerror	= 98;
		} //if(!string.IsNullOrEmpty(mycerror))
		return myerror;			
    } //domyestatustimbrado
    
    /// <summary>
    /// Fetches a stamp by transaction id or UUID. Codes 99 and 100 mirror 95 and 96 of
    /// doestatustimbrado, and ObtenerTimbrado receives false here while domyobtenertimbrado passes
    /// true.
    /// </summary>
    public int doobtenertimbrado(long transactionid = 0, string uuid = "")
    {
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return 1600;
	    } //if(!initproy)
	    if(checkconfigitem("serial", true).IndexOf("obtenertimbrado") == 0 & checkconfigitem("serial", true).IndexOf("todo") == 0) {
	    	mycerror += "El servicio no está disponible para la configuración actual...\n\r";
	    	return 1500;
	    } //if(checkconfigitem("serial", true)...)

	    clearValues();
	    _RFC		= checkconfigitem("rfc", true);
	    mytransactionid	= transactionid;
	    myuuid	= uuid;
	    if(mytransactionid == 0 & String.IsNullOrEmpty(myuuid)) {
	    	myerror	= 99;
	    	return myerror;
	    } //if(mytransactionid == 0 & String.IsNullOrEmpty(myuuid))
	    if(string.IsNullOrEmpty(_RFC)) {
			myerror	= 100;
			return myerror;
		} //if(string.IsNullOrEmpty(_RFC))

		ObtenerTimbrado(false);
		if(!string.IsNullOrEmpty(mycerror)) {
			myerror	= 102;
		} //if(!string.IsNullOrEmpty(mycerror))
		return myerror;			
    } //doobtenertimbrado
    
    // obtains a timbrado by uuid without checking rfc and serial num
    public int domyobtenertimbrado(string rfc = "", string uuid = "")
    {
    	// Same bypass as the other domy methods; unlike domycancelatimbrado, the flag is true
    	// whether or not uuid is empty.
    	INTEGRATOR_ID = "00000000-0000-0000-0000-000000000000";
    	
	    myerror				= 0;
	    mycerror			= "";	    
		myuuid = uuid;
		_RFC = rfc;

		ObtenerTimbrado(true);
		if(!string.IsNullOrEmpty(mycerror)) {
			myerror	= 102;
		} //if(!string.IsNullOrEmpty(mycerror))
		return myerror;			
    } //domyobtenertimbrado
    
    /// <summary>
    /// Builds a CFDI XML from a pipe-separated list of alternating names and values, which
    /// CreateXmlCFDI reads through the shared fields set here.
    /// </summary>
    public int doxmlcfdi(string xmlgenerales = "")
    {
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return 1600;
	    } //if(!initproy)
	    if(checkconfigitem("serial", true).IndexOf("xmlcfdi") == 0 & checkconfigitem("serial", true).IndexOf("todo") == 0) {
	    	mycerror += "El servicio no está disponible para la configuración actual...\n\r";
	    	return 1500;
	    } //if(checkconfigitem("serial", true)...)
	    
	    clearValues();
		// Split is called on the argument directly, so it must not be null. For example
		// Serie|A|Folio|10 becomes {Serie, A, Folio, 10}, the layout finditem expects.
		aGenerales 		= xmlgenerales.Split("|".ToCharArray());
		prefijo 		= "cfdi";
		_RFC = checkconfigitem("rfc", true);
		if(string.IsNullOrEmpty(_RFC)) {
			mycerror		= _RFC;
			myerror	= 103;
			return myerror;
		} //if(string.IsNullOrEmpty(_RFC))

		CreateXmlCFDI();
		if(!string.IsNullOrEmpty(mycerror)) {
			myerror	= 104;
		} //if(!string.IsNullOrEmpty(mycerror))
		return myerror;			
    } //doxmlcfdi
    
    /// <summary>
    /// Returns the QR library version text, or an empty string with a message when the class is not
    /// initialized.
    /// </summary>
    public string doqrcodever()
    {
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return "";
	    } //if(!initproy)
    	
    	return QRCodeLibVer();
    } //doqrcodever

    /// <summary>
    /// Creates a QR image for any text. The default file name is relative, so it resolves against
    /// the process's current directory.
    /// </summary>
    public void doqrcodefast(string cadena = "Soluciones Digitales Norte, NORVOVO, © 2017", string archivo = ".\\bin\\codebin.bmp")
    {
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return;
	    } //if(!initproy)
	 
	    try {
	    	// cfilebidimensional is set first, the same field the stamp paths fill before
	    	// FastQRCode and convertjpeg.
	    	cfilebidimensional	= archivo;
	    	FastQRCode(cadena, archivo);
	    	convertjpeg();
	    	
	    } catch(Exception e) {
	    	mycerror			= mycerror + "Genera CODEBIN: " + e.Message;
	    	mycerror			+= "\r\n";
	    } //try/exception
    } //doqrcodefast
    
    public string filenameqrcode(string file)
    {
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return "";
	    } //if(!initproy)
    
    	// Overwrites myxml as a side effect, which later calls that default to this.myxml will
    	// see.
    	this.myxml	= file;
    	return nombreqrcode();
    } //filenameqrcode
    
    /// <summary>
    /// Must be called before the guarded public methods, each of which returns 1600 or an empty
    /// value until initproy is true; clearValues then resets the shared state.
    /// </summary>
    public void initwcfdi()
    {	
		initproy 	= true;
    	clearValues();
    } //initwcfdi
    
    /// <summary>
    /// Re-encodes the XML file to UTF-8 in place. The text is read with Encoding.Default, the
    /// system's ANSI code page, and written to tempo.xml in the same folder. After the RFC checks
    /// it is copied over the original, and agregaserial runs last.
    /// </summary>
    public int utf8(string myxml = "")
    {
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return 1600;
	    } //if(!initproy)
	    if(checkconfigitem("serial", true).IndexOf("estatustimbrado") == 0 & checkconfigitem("serial", true).IndexOf("todo") == 0) {
	    	mycerror += "El servicio no está disponible para la configuración actual...\n\r";
	    	return 1500;
	    } //if(checkconfigitem("serial", true)...)

	    StreamReader	srXML;
		StreamWriter	swXML;

		string			tempFile;
		string			coldata;

    	clearValues();
		this.myxml	= String.IsNullOrEmpty(myxml) ? cfilexml : myxml;
		// tempo.xml sits beside the resolved source file, so every call on the same folder uses
		// the same temporary name.
		tempFile		= Path.GetDirectoryName((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml) + "\\tempo.xml";
		if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml)) {
		   	myerror	= 73;
		   	return myerror;
		} //if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml))
		
		try {
			using (srXML = new StreamReader((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml, Encoding.Default)) {
				coldata 	= srXML.ReadToEnd();
				// Encoding.UTF8 writes a byte-order mark at the start of the new file.
				swXML 	= new StreamWriter(File.Open(tempFile, FileMode.Create), Encoding.UTF8);
				swXML.Write(coldata);
				
				srXML.Close();
				swXML.Close();
			} //using (srXML = new StreamReader(...))

			this.myxml	= tempFile;
			// The RFC checks read the converted copy; codes 74 to 76 return before the original is
			// replaced.
			if(!checkxmlrfc()) {
			    myerror	= 74;
			    mycerror	+= "Sin RFC\n\r";
			    return myerror;
			} //if(!checkxmlrfc())
			if(string.IsNullOrEmpty(_RFC)) {
				myerror	= 75;
				mycerror	+= "RFC vacio\n\r";
				return myerror;
			} //if(string.IsNullOrEmpty(_RFC))
		    if(!checkconfigrfc(_RFC)) {
		    	myerror	= 76;
				mycerror	+= "RFC incorrecto\n\r";
				return myerror;
			} //if(!checkconfigrfc(_RFC))
			
			if(myerror == 0) {
				// myxml still points at tempo.xml, so it is reset to the original name before that
				// file is deleted and replaced by the copy.
				this.myxml	= String.IsNullOrEmpty(myxml) ? cfilexml : myxml;
				System.IO.File.Delete((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml);
				System.IO.File.Copy(tempFile, (this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml);
				agregaserial();
			} //if(myerror == 0)
			System.IO.File.Delete(tempFile);
		} catch {
			// Any failure in reading, writing, deleting or copying collapses into code 101010 with
			// a generic message.
			myerror = 101010;
			mycerror += "Error al convertir XML a UTF8\n\r";
		} //try/catch
		return myerror;			
    } //utf8
    
    // adds the certificate to the cfdi
    public int doadicionacer(string myxml = "")
    {
	    if(!initproy) {
	    	mycerror += "La clase no ha sido iniciada correctamente...\n\r";
	    	return 1600;
	    } //if(!initproy)
	    if(checkconfigitem("serial", true).IndexOf("estatustimbrado") == 0 & checkconfigitem("serial", true).IndexOf("todo") == 0) {
	    	mycerror += "El servicio no está disponible para la configuración actual...\n\r";
	    	return 1500;
	    } //if(checkconfigitem("serial", true)...)

	    string			tempFile;

    	clearValues();
    	
		this.myxml	= String.IsNullOrEmpty(myxml) ? cfilexml : myxml;
		tempFile		= Path.GetDirectoryName(this.myxml) + "\\tempo.xml";
		if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml)) {
		   	myerror	= 73;
		   	return myerror;
		} //if(!System.IO.File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml))
		
		try {
			XmlDocument xmlDoc = new XmlDocument();
			// With XmlResolver set to null, the loader does not fetch external DTDs or entities.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml);

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
			nsmgr.AddNamespace("cfdi", namespaceURI);
			// The root is found in the namespace held by namespaceURI, unlike checkxml and
			// extraetimbre, which hard-code the CFDI 3 namespace.
			XmlNode Comprobante 	= xmlDoc.SelectSingleNode("cfdi:Comprobante", nsmgr);

			// Both attributes must already exist on the root; a missing one throws, which the
			// catch turns into code 105, and the file is saved over itself only when both were
			// set.
			Comprobante.Attributes["Certificado"].Value		= checkconfigitem("certificado", true);
			Comprobante.Attributes["NoCertificado"].Value	= checkconfigitem("nocertificado", true);
			xmlDoc.Save((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml);
		} catch (Exception e) { 
			mycerror	+= e.Message;
			mycerror	+= "\r\n";
			myerror	= 105;
		} //try/catch
		return myerror;			
    } //doadicionacer
    
    private string nombreqrcode()
    {
    	System.IO.FileInfo 	fInfo;

	    fInfo 	= new System.IO.FileInfo(myxml);
    	// Defaults the QR output to codebin.bmp in mypathbin only when no path is set yet, so an
    	// earlier explicit path survives.
    	if(String.IsNullOrEmpty(cfilebidimensional)) cfilebidimensional = mypathbin + "codebin.bmp";
	    
    	return fInfo.Name;
    } //nombreqrcode
    
    /// <summary>
    /// Reports whether the invoice service client's configured endpoint is the test host.
    /// </summary>
    private bool demoproy()
    {
        bool        val;
        string      cference;

        val = true;
        cference = "";
        using (garraRia.SrvInvoices.ComprobantesClient myccomprobante = new garraRia.SrvInvoices.ComprobantesClient())
        {
        	// The five-character prefix makes a match at the very start of the URI land at index
        	// 5, so the > 0 test succeeds; without it a match at index 0 would read as false.
        	cference 	= " wmm " + myccomprobante.Endpoint.ListenUri.ToString();
            val         = (cference.IndexOf("https://pruebas.ecodex.com.mx") > 0 ? true : false);
        } //using (garraRia.SrvInvoices.ComprobantesClient myccomprobante = new garraRia.SrvInvoices.ComprobantesClient())
        return val;
    } //demoproy

    /// <summary>
    /// Looks up a value in aGenerales, read as alternating names and values; for Serie|A|Folio|10,
    /// finditem of Folio returns 10. The loop does not stop at a match, so a name listed twice
    /// yields the value after its last occurrence, and an absent name yields an empty string.
    /// </summary>
    private string finditem(string cfinding)
    {
        string       val = "";
        for (int i = 0; i < aGenerales.Length; i++)
        {
           if (aGenerales[i] == cfinding)
           {
               val = aGenerales[i+1];
           } //if (aGenerales[i] == cfinding)
        } //for (int i = 0; i < aGenerales.Length; i++)
        return val; 
    } //finditem string
    
    // case-insensitive search
    private string findinitem(string[] inarray, string cfinding)
    {
        // Same lookup over any array, comparing both sides lower-cased, so folio matches Folio.
        string       val = "";
        for (int i = 0; i < inarray.Length; i++)
        {
           if (inarray[i].ToLower() == cfinding.ToLower())
           {
               val = inarray[i+1];
           } //if (inarray[i].ToLower() == cfinding.ToLower())
        } //for (int i = 0; i < inarray.Length; i++)
        return val; 
    } //findinitem string
    
	/// <summary>
	/// Appends one attribute with value xdata to node. xsi:schemaLocation is special-cased so it is
	/// created with the xsi prefix in the XML Schema instance namespace; any other name is created
	/// with no namespace.
	/// </summary>
	private void AgregaAtributo(ref XmlDocument CCXml, ref XmlNode node, string cattribute, string xdata = "", string param1 = "", string param2 = "")
	{
		XmlAttribute xAttr;

		if(cattribute == "xsi:schemaLocation")
			xAttr = CCXml.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
		else
			xAttr = CCXml.CreateAttribute(cattribute);
		xAttr.Value = xdata;
		node.Attributes.Append(xAttr);
	} //AgregaAtributo

    /// <summary>
    /// Reads the issuer RFC into __rfc and the stamp UUID into myuuid, returning true only when
    /// both are found.
    /// </summary>
    private Boolean checkxml()
    {
    	Boolean 		val;
    	XmlDocument 	xdoc;
    	
    	val	= false;
	    xdoc 	= new XmlDocument();
	    xdoc.XmlResolver = null;
		xdoc.Load((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml);

		XmlNamespaceManager nsmgr = new XmlNamespaceManager(xdoc.NameTable);
		nsmgr.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
		nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
		// A missing Emisor or Rfc fails the outer try and is logged with an RFC prefix. A missing
		// stamp fails the inner try with a UUID prefix. Either way both fields are blanked.
		try { 
			XmlNode Emisor = xdoc.SelectSingleNode("cfdi:Comprobante/cfdi:Emisor", nsmgr);
			__rfc = Emisor.Attributes["Rfc"].InnerText;
			try { 
				XmlNode TimbreFiscalDigital			= xdoc.SelectSingleNode("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital", nsmgr);
				myuuid								= TimbreFiscalDigital.Attributes["UUID"].InnerText;
				val									= true;
			} catch (Exception e) { 
				mycerror += "UUID: " + e.Message;
				mycerror += "\r\n";
				__rfc 	= "";
				myuuid = "";
			} //try
		} catch (Exception e) { 
			mycerror += "RFC: " + e.Message;
			mycerror += "\r\n";
			__rfc 	= "";
			myuuid = "";
		} //try
		return val;
    } //checkxml

    /// <summary>
    /// Loads the stamped CFDI and fills the fields used for the QR string and the stamp's original
    /// string; it returns true only when every attribute read succeeds.
    /// </summary>
    private Boolean extraetimbre(string xml = "")
    {
    	Boolean	hval;
    	string	filexml;

		checkconfigitem("regimen", true);

    	hval		= false;
		filexml 	= "";
		// The argument, when given, follows the same path rule as myxml and takes precedence over
		// it.
		if(string.IsNullOrEmpty(xml)) 
			filexml 	= (this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml;
		else 
			filexml 	= (xml.IndexOf("\\") > 0 ? "" : this.mypathxml) + xml;
    	XmlDocument xdoc	= new XmlDocument();
    	xdoc.XmlResolver	= null;

		if(string.IsNullOrEmpty(xml)) 
			xdoc.Load((this.myxml.IndexOf("\\") > 0 ? "" : this.mypathxml) + this.myxml);
		else 
			xdoc.Load((xml.IndexOf("\\") > 0 ? "" : this.mypathxml) + xml);

		XmlNamespaceManager nsmgr = new XmlNamespaceManager(xdoc.NameTable);
		nsmgr.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
		nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
		// clearValues runs again after the document is loaded. The two token counters are saved
		// and restored around it, with negative values saved as 0, so -3 comes back as 0.
		int hmytoken				= (mytoken > 0 ? mytoken : 0);
		int hmytokentimbrado		= (mytokentimbrado > 0 ? mytokentimbrado : 0);
		clearValues();
		mytoken				= hmytoken;
		mytokentimbrado		= hmytokentimbrado;
		try { 
			// If the file cannot be read, the exception message is stored as myxmltext instead of
			// failing the extraction.
			myxmltext							= File.ReadAllText(filexml);
		} catch (Exception e) { 				
			myxmltext							= e.Message;
		} //try
		try { 
			XmlNode Comprobante 				= xdoc.SelectSingleNode("cfdi:Comprobante", nsmgr);
			totalroot							= Comprobante.Attributes["Total"].InnerText;
			// Cuts Total to two decimals without rounding: 1234.5 becomes 1234.50, 10.129 becomes
			// 10.12, and a value with no point stays as it is.
			if(totalroot.Contains(".")) {
				string[] arrdecimal				= totalroot.Split('.');
				string totaldecimal				= arrdecimal[0];
				string decimales				= arrdecimal[1];
				decimales						= decimales.PadRight(6, '0');
				decimales						= decimales.Substring(0, 2);
				totalroot						= totaldecimal + "." + decimales;
			} //if(totalroot.Contains("."))
			XmlNode Receptor 				= xdoc.SelectSingleNode("cfdi:Comprobante/cfdi:Receptor", nsmgr);
			receptorrfc						= Receptor.Attributes["Rfc"].InnerText;
			// Extract the timbre fiscal digital
			XmlNode TimbreFiscalDigital		= xdoc.SelectSingleNode("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital", nsmgr);

				// ConvertXML builds the original string of the comprobante, and its SHA-256 goes
				// to mycodesha.
				mycadenaoriginal = ConvertXML();
				mycodesha	= Seguridad.Generador.GetSHA256(mycadenaoriginal);
				// mysealed and mysellocfd both hold SelloCFD; the QR code reads mysealed.
				mysealed	= TimbreFiscalDigital.Attributes["SelloCFD"].InnerText;
				myuuid		= TimbreFiscalDigital.Attributes["UUID"].InnerText;
				myversiontimbre						= TimbreFiscalDigital.Attributes["Version"].InnerText;
				myfechatimbrado						= TimbreFiscalDigital.Attributes["FechaTimbrado"].InnerText;
				mysellocfd							= TimbreFiscalDigital.Attributes["SelloCFD"].InnerText;
				mysellosat							= TimbreFiscalDigital.Attributes["SelloSAT"].InnerText;
				myrfcprovcertif						= TimbreFiscalDigital.Attributes["RfcProvCertif"].InnerText;
				mycertificadosat					= TimbreFiscalDigital.Attributes["NoCertificadoSAT"].InnerText;			
				mycertificadocsd					= checkconfigitem("nocertificado", true);					
				// Builds the stamp's original string as
				// ||Version|UUID|FechaTimbrado|SelloCFD|NoCertificadoSAT||, with no separator
				// before the closing pair.
				mycadenaoriginalcomplemento			= "||";
				mycadenaoriginalcomplemento			= mycadenaoriginalcomplemento + myversiontimbre + "|";
				mycadenaoriginalcomplemento			= mycadenaoriginalcomplemento + myuuid + "|";
				mycadenaoriginalcomplemento			= mycadenaoriginalcomplemento + myfechatimbrado + "|";
				mycadenaoriginalcomplemento			= mycadenaoriginalcomplemento + mysellocfd + "|";
				mycadenaoriginalcomplemento			= mycadenaoriginalcomplemento + mycertificadosat;
				mycadenaoriginalcomplemento			= mycadenaoriginalcomplemento + "||";
				mytimbrado							= true;
				hval								= true;
		} catch (Exception e) { 
			// Any missing node or attribute lands here: the extracted stamp fields are blanked,
			// the message is appended, and false is returned.
			receptorrfc						= "";
			totalroot						= "";
			myuuid							= "";
			mycadenaoriginalcomplemento		= "";
			myversiontimbre					= "";
			myfechatimbrado					= "";
			mysellocfd						= "";
			mysellosat						= "";
			myrfcprovcertif					= "";
			mycertificadosat				= "";
			mycerror += "UUID: " + e.Message;
			mycerror += "\r\n";
		} //try
		xdoc	= null;
		return hval;
    } //extraetimbre
}
}
