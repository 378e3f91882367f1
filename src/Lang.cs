/*
 * Holds one static list of interface strings per language, five lists filled in parallel in Start,
 * and returns the entry for a TextId in the chosen language. The chosen language is a static field
 * that Start sets to OO and the five click handlers change. While it is OO, lookups return the
 * TextId's own name instead of a translation. Because the fields and both lookups are static, any
 * script can call GetTextById or GetCurrentLang without a reference to the component, and
 * LoadManager polls GetCurrentLang to leave the language screen once a choice is made.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lang : MonoBehaviour 
{
	/// <summary>
	/// Stays at OO until a language button is clicked; LoadManager waits for this to change.
	/// </summary>
	private static LangId lang;

	/// <summary>
	/// Five parallel lists, one per language: position n in every list holds the same text in that
	/// language. GetTextById picks the list by language and the position by TextId, so all five
	/// must keep the same length and order.
	/// </summary>
	private static List<string> idsEn;
	private static List<string> idsFr;
	private static List<string> idsDe;
	private static List<string> idsIt;
	private static List<string> idsEs;

	/// <summary>
	/// Returns the static field as is, so it reads OO until a language handler has run; LoadManager
	/// checks it every frame to decide when to load the main menu scene.
	/// </summary>
	public static LangId GetCurrentLang()
	{
		return lang;
	}

	void Awake()
	{
		// Keeps the whole GameObject through scene loads, so this component and its click handlers
		// outlive LoadManager's switch to the main menu scene; the static fields persist either
		// way.
		DontDestroyOnLoad(transform.gameObject);
	}

	// Use this for initialization
	void Start () 
	{
		// The lists are built here rather than at their declaration, so they stay null until this
		// Start has run, and any lookup with a language set must come after it.
		lang = LangId.OO;
		idsEn = new List<string>();
		idsFr = new List<string>();
		idsDe = new List<string>();
		idsIt = new List<string>();
		idsEs = new List<string>();

		// Each block adds one entry to every list, so its position is its index in all five: this
		// block is index 0, SPEED is 1, and so on. Adding, removing or reordering a block shifts
		// every later index and must be matched in TextId, or lookups return the wrong text.
		idsEn.Add("Route selection");
		idsFr.Add("Sélection de l'itinéraire");
		idsDe.Add("Routenauswahl");
		idsIt.Add("Scelta dell'itinerario");
		idsEs.Add("Selección del itinerario");

		idsEn.Add("SPEED");
		idsFr.Add("VITESSE");
		idsDe.Add("SCHNELLE");
		idsIt.Add("VELOCITÀ");
		idsEs.Add("VELOCIDAD");
		
		idsEn.Add("CONSUMPTION");
		idsFr.Add("CONSOMMATION");
		idsDe.Add("VERBRAUCH");
		idsIt.Add("CONSUMO");
		idsEs.Add("CONSUMO");
		
		idsEn.Add("KM REMAINING");
		idsFr.Add("KM RESTANTS");
		idsDe.Add("VERBLEIBENDE KM");
		idsIt.Add("KM MANCANTI");
		idsEs.Add("KM RESTANTES");
		
		idsEn.Add("NEXT");
		idsFr.Add("SUIVANT");
		idsDe.Add("WEITER");
		idsIt.Add("SUCCESSIVO");
		idsEs.Add("SIGUIENTE");
		
		idsEn.Add("OPTIONS");
		idsFr.Add("OPTIONS");
		idsDe.Add("OPTIONEN");
		idsIt.Add("OPZIONI");
		idsEs.Add("OPCIONES");
		
		idsEn.Add("Check");
		idsFr.Add("Vérification");
		idsDe.Add("Prüfung");
		idsIt.Add("Verifica");
		idsEs.Add("Verificación");
		
		idsEn.Add("BACK");
		idsFr.Add("RETOUR");
		idsDe.Add("ZURÜCK");
		idsIt.Add("INDIETRO");
		idsEs.Add("VOLVER");

		idsEn.Add("TYRE PRESSURE");
		idsFr.Add("PRESSION DES PNEUS");
		idsDe.Add("REIFENDRUCK");
		idsIt.Add("PRESSIONE DEI PNEUMATICI");
		idsEs.Add("PRESIÓN DE LOS NEUMÀTICOS");

		// The embedded \n breaks this description onto two lines; the descriptions at indices 9,
		// 11 and 13 do the same in every language.
		idsEn.Add("A tyre pressure which is too low results in a loss of\nenergy due to increased friction");
		idsFr.Add("Une pression de pneu trop basse induit une perte\nd'énergie due a un frottement plus élevé");
		idsDe.Add("Ein zu niedriger Reifendruck führt zu Energieverlust\ndurch erhöhte Reibung");
		idsIt.Add("Una pressione dei pneumatici troppo bassa produce una\nperdita di energia per via del maggire attrito");
		idsEs.Add("Una presión excesivamente baja del neumático provoca\nuna pérdida de energía, debido al aumento de la fricción");
		
		idsEn.Add("STRAP TIGHTNESS");
		idsFr.Add("TENSION DES SANGLES");
		idsDe.Add("SPANNUNG DER SPANNGURTE");
		idsIt.Add("TENSIONE DELLE CINGHIE");
		idsEs.Add("TENSIÓN DE LAS CINCHAS");
		
		idsEn.Add("Insufficiently tightened straps will result in a loss of\nenergy due to air resistance");
		idsFr.Add("Des sangles mal tendues impliquent une perte d'énergie\ndue aux frottements de l'air");
		idsDe.Add("Schlecht gespannte Spanngurte führen zu Energieverlust\ndurch erhöhte Luftreibung");
		idsIt.Add("La scarsa tensione delle cinghie implica una perdita di\nenergia dovuta all'attritto dell'aria");
		idsEs.Add("Unas cinchas mal tensadas provocan una pérdida de\nenergía, debido a la fricción del aire");
		
		idsEn.Add("DIRECTION OF THE DEFLECTORS");
		idsFr.Add("ORIENTATION DES DÉFLECTEURS");
		idsDe.Add("AUSRICHTUNG DER SPOILER");
		idsIt.Add("ORIENTAMENTO DEI DEFLETTORI");
		idsEs.Add("ORIENTACIÓN DE LOS DEFLECTORES");
		
		idsEn.Add("The adjustment of the deflectors can optimise the\naerodynamic efficiency of the trailer");
		idsFr.Add("Le réglage des déflecteurs permettent d'optimiser\nl'aérodynamisme de l'attelage");
		idsDe.Add("Durch die Einstellung der Spoiler kann die Aerodynamik\ndes Zuges optimiert werden");
		idsIt.Add("La regolazione dei deflettori consente di ottimizzare\nl'aerodinamica dell'attacco");
		idsEs.Add("El ajuste de los deflectores permite optimizar la\naerodinámica del enganche.");
		
		// Index 14. The next block, Explanation at index 15, holds the same English word in all
		// five lists, so it reads the same whatever language is chosen.
		idsEn.Add("TRAILER COUPLING");
		idsFr.Add("ATTACHE DE LA REMORQUE");
		idsDe.Add("ANHANGERKUPPLUNG");
		idsIt.Add("GANCIO DA TRAINO");
		idsEs.Add("ENGANCHE DE REMOLQUE");

		idsEn.Add("Explanation");
		idsFr.Add("Explanation");
		idsDe.Add("Explanation");
		idsIt.Add("Explanation");
		idsEs.Add("Explanation");
		
		// Index 16. From here to index 35 the blocks come in pairs, an upper-case title followed
		// by a one-sentence line, such as TRAFFIC LIGHTS at 20 and its line at 21; keeping each
		// pair adjacent keeps the title at an even index and its line at the next odd one.
		idsEn.Add("CHECK");
		idsFr.Add("VÉRIFICATION");
		idsDe.Add("PRÜFUNG");
		idsIt.Add("VERIFICA");
		idsEs.Add("VERIFICACIÓN");
		
		idsEn.Add("Understand the parameters influencing fuel consumption");
		idsFr.Add("Appréhender les paramètres influant sur la consommation");
		idsDe.Add("Die Faktoren verstehen, die den Kraftstoffverbrauch beeinflussen");
		idsIt.Add("Conoscere i parametri che influiscono sul consumo");
		idsEs.Add("Familiarizarse con los parámetros que inciden en el consumo");
		
		idsEn.Add("UPS AND DOWNS");
		idsFr.Add("DES HAUTS ET DES BAS");
		idsDe.Add("HINAUF UND HINAB");
		idsIt.Add("GLI ALTI E I BASSI");
		idsEs.Add("SUBIDAS Y BAJADAS");
		
		idsEn.Add("Manage fuel consumption uphill and downhill");
		idsFr.Add("Gérer sa consommation dans une montée et une descente");
		idsDe.Add("Den Verbrauch auf Steigungen und im Gefälle steuern");
		idsIt.Add("Gestire i consumi in salita e in discesa");
		idsEs.Add("Controlar el consumo en las subidas y las bajadas");
		
		idsEn.Add("TRAFFIC LIGHTS");
		idsFr.Add("FEUX TRICOLORES");
		idsDe.Add("AMPELN");
		idsIt.Add("SEMAFORI");
		idsEs.Add("SEMÁFOROS");
		
		idsEn.Add("Anticipate traffic lights");
		idsFr.Add("Anticiper les feux tricolores");
		idsDe.Add("Ampeln vorausschauend anfahren");
		idsIt.Add("Precedere i colori del semaforo");
		idsEs.Add("Anticiparse a los semáforos");
		
		idsEn.Add("SLOW URBAN TRAFFIC");
		idsFr.Add("RALENTISSEMENTS URBAINS");
		idsDe.Add("STOCKUNGEN IM STADTVERKEHR");
		idsIt.Add("RALLENTAMENTI URBANI");
		idsEs.Add("RALENTIZACIÓN URBANA");
		
		idsEn.Add("Anticipate slowing due to heavy traffic");
		idsFr.Add("Anticiper les ralentissements dus à un trafic dense");
		idsDe.Add("Mit Stockungen bei dichtem Verkehr rechnen");
		idsIt.Add("Anticipare i rallentamenti causati da un traffico intenso");
		idsEs.Add("Anticiparse a las situaciones de ralentización provocadas por la densidad del tráfico");
		
		// Index 24. This title and the three-line one at index 51 are the same in all five
		// languages, so they do not change with the chosen language.
		idsEn.Add("SOFT CRUISE CONTROL");
		idsFr.Add("SOFT CRUISE CONTROL");
		idsDe.Add("SOFT CRUISE CONTROL");
		idsIt.Add("SOFT CRUISE CONTROL");
		idsEs.Add("SOFT CRUISE CONTROL");
		
		idsEn.Add("Use of the Soft Cruise Control in association with the Optiroll system");
		idsFr.Add("Utilisation du Soft Cruise Control couplé au système Optiroll");
		idsDe.Add("Verwendung des mit dem Optiroll-System verknüpften Soft Cruise Control");
		idsIt.Add("Utilizzo del Soft Cruise Control abbinato al sistema Optiroll");
		idsEs.Add("Utilización del Soft Cruise Control acoplado al sistema Optiroll");
		
		idsEn.Add("UPHILL");
		idsFr.Add("MONTÉE");
		idsDe.Add("STEIGUNG");
		idsIt.Add("SALITA");
		idsEs.Add("SUBIDA");
		
		idsEn.Add("Anticipate braking uphill");
		idsFr.Add("Anticiper un freinage en montée");
		idsDe.Add("Bremssituationen auf Steigungen frühzeitig erkennen");
		idsIt.Add("Anticipare una frenata in salita");
		idsEs.Add("Anticiparse a un frenado en una subida");
		
		idsEn.Add("DOWNHILL");
		idsFr.Add("DESCENTE");
		idsDe.Add("GEFÄLLE");
		idsIt.Add("DISCESA");
		idsEs.Add("BAJADA");
		
		idsEn.Add("Anticipate braking downhill");
		idsFr.Add("Anticiper un freinage en descente");
		idsDe.Add("Bremssituationen auf Gefällen frühzeitig erkennen");
		idsIt.Add("Anticipare una frenata in discesa");
		idsEs.Add("Anticiparse a un frenado en una bajada");
		
		idsEn.Add("RETURN TO URBAN AREAS");
		idsFr.Add("RETOUR EN ZONE URBAINE");
		idsDe.Add("ZURÜCK IN DEN STADTBEREICH");
		idsIt.Add("RIENTRO IN ZONA URBANA");
		idsEs.Add("RETORNO A ZONA URBANA");
		
		idsEn.Add("Put Fuel Eco principles into practice in urban areas");
		idsFr.Add("Mise en pratique des notions Fuel Eco en zone urbaine");
		idsDe.Add("Kraftstoffsparende Praktiken im Stadtbereich einsetzen");
		idsIt.Add("Applicazione delle nozioni Fuel Eco in zona urbana");
		idsEs.Add("Aplicación de los conocimientos de ahorro de combustible en zonas urbanas");
		
		idsEn.Add("RETURN TO SECONDARY ROADS");
		idsFr.Add("RETOUR  SUR LES RESEAUX SECONDAIRES");
		idsDe.Add("ZURÜCK AUF NEBENSTRASSEN");
		idsIt.Add("RIENTRO SULLE RETI SECONDARIE");
		idsEs.Add("RETORNO A CARRETERA SECUNDARIA");
		
		idsEn.Add("Put Fuel Eco principles into practice on secondary roads");
		idsFr.Add("Mise en pratique des notions Fuel Eco sur les réseaux secondaires");
		idsDe.Add("Kraftstoffsparende Praktiken auf Nebenstraßen einsetzen");
		idsIt.Add("Applicazione delle nozioni Fuel Eco sulle reti secondarie");
		idsEs.Add("Aplicación de los conocimientos de ahorro de combustible en carreteras secundarias");
		
		idsEn.Add("READY TO HIT THE ROAD?");
		idsFr.Add("PRET À PRENDRE LA ROUTE ?");
		idsDe.Add("BEREIT ZUM LOSFAHREN?");
		idsIt.Add("PRONTI A METTERVI IN STRADA?");
		idsEs.Add("¿A PUNTO PARA SALIR A LA CARRETERA?");
		
		idsEn.Add("Practice on mixed road types");
		idsFr.Add("Mise en pratique sur un parcours mixte");
		idsDe.Add("Die Praktiken bei wechselnden Straßentypen einsetzen");
		idsIt.Add("Applicazione su un percorso misto");
		idsEs.Add("Aplicación en un itinerario mixto");
		
		idsEn.Add("DESCRIPTION");
		idsFr.Add("DESCRIPTION");
		idsDe.Add("BESCHREIBUNG");
		idsIt.Add("DESCRIZIONE");
		idsEs.Add("DESCRIPCIÓN");
		
		idsEn.Add("Score");
		idsFr.Add("Score");
		idsDe.Add("Punktzahl");
		idsIt.Add("Score");
		idsEs.Add("Puntuación");
		
		idsEn.Add("REPLAY");
		idsFr.Add("REJOUER");
		idsDe.Add("NEUES SPIEL");
		idsIt.Add("RIPROVARE");
		idsEs.Add("VOLVER A JUGAR");
		
		idsEn.Add("CUSTOMIZE");
		idsFr.Add("PERSONNALISER");
		idsDe.Add("ANPASSEN");
		idsIt.Add("PERSONALIZZARE");
		idsEs.Add("PERSONALIZAR");

		idsEn.Add("Type of trailer");
		idsFr.Add("Type de remorque");
		idsDe.Add("Anhängertyp");
		idsIt.Add("Tipo di rimorchio");
		idsEs.Add("Tipo de remolque");

		// Indices 41 and 42 are empty in every list, as is 52 further down; they still take up a
		// position, so removing any of them would shift every later entry.
		idsEn.Add("");
		idsFr.Add("");
		idsDe.Add("");
		idsIt.Add("");
		idsEs.Add("");

		idsEn.Add("");
		idsFr.Add("");
		idsDe.Add("");
		idsIt.Add("");
		idsEs.Add("");

		// Time, average speed and average consumption sit at 43, 44 and 45, followed by the rating
		// words at 46, 47 and 48.
		idsEn.Add("Time");
		idsFr.Add("Temps");
		idsDe.Add("Zeit");
		idsIt.Add("Tempi");
		idsEs.Add("Tiempo");
		
		idsEn.Add("Average speed");
		idsFr.Add("Vitesse moyenne");
		idsDe.Add("Mittlere Schnelle");
		idsIt.Add("Velocità media");
		idsEs.Add("Velocidad media");
		
		idsEn.Add("Average consumption");
		idsFr.Add("Consommation moyenne");
		idsDe.Add("Mittlerer Verbrauch");
		idsIt.Add("Consumo medio");
		idsEs.Add("Consumo medio");
	
		idsEn.Add("Good");
		idsFr.Add("Bien");
		idsDe.Add("Gut");
		idsIt.Add("Buono");
		idsEs.Add("Bien");	
		
		idsEn.Add("Excellent");
		idsFr.Add("Excellent");
		idsDe.Add("Hervorragend");
		idsIt.Add("Eccellente");
		idsEs.Add("Excellente");	

		idsEn.Add("Brillant");
		idsFr.Add("Brillant");
		idsDe.Add("Ausgezeichnet");
		idsIt.Add("Fantastico");
		idsEs.Add("Brillante");		
		
		idsEn.Add("ACCELERATE");
		idsFr.Add("ACCÉLÉRER");
		idsDe.Add("GAS GEBEN");
		idsIt.Add("ACCELERARE");
		idsEs.Add("ACELERAR");			
		
		idsEn.Add("BRAKE");
		idsFr.Add("FREINER");
		idsDe.Add("BREMSEN");
		idsIt.Add("FRENARE");
		idsEs.Add("FRENAR");		

		// Index 51. The \n characters stack the three words on three separate lines.
		idsEn.Add("SOFT\nCRUISE\nCONTROL");
		idsFr.Add("SOFT\nCRUISE\nCONTROL");
		idsDe.Add("SOFT\nCRUISE\nCONTROL");
		idsIt.Add("SOFT\nCRUISE\nCONTROL");
		idsEs.Add("SOFT\nCRUISE\nCONTROL");
		
		idsEn.Add("");
		idsFr.Add("");
		idsDe.Add("");
		idsIt.Add("");
		idsEs.Add("");
		
		idsEn.Add("ALERTS");
		idsFr.Add("ALERTES");
		idsDe.Add("ALERTS");
		idsIt.Add("AVVISI");
		idsEs.Add("ALERTAS");

		idsEn.Add("FAILED");
		idsFr.Add("ÉCHEC");
		idsDe.Add("FEHLGESCHLAGEN");
		idsIt.Add("MANCATO");
		idsEs.Add("FRACASADO");
		
		idsEn.Add("CREDITS");
		idsFr.Add("CREDITS");
		idsDe.Add("CREDITS");
		idsIt.Add("CREDITS");
		idsEs.Add("CREDITS");

		idsEn.Add("Goal:");
		idsFr.Add("Objectif:");
		idsDe.Add("Ziel:");
		idsIt.Add("Scopo:");
		idsEs.Add("Objectivo:");

		// Indices 57 and 58 differ from the other blocks: each list holds a token ending in its
		// own language code rather than a sentence, and a lookup returns that token as written.
		idsEn.Add("LubriTitleEN");
		idsFr.Add("LubriTitleFR");
		idsDe.Add("LubriTitleDE");
		idsIt.Add("LubriTitleIT");
		idsEs.Add("LubriTitleES");

		idsEn.Add("LubriTextEN");
		idsFr.Add("LubriTextFR");
		idsDe.Add("LubriTextDE");
		idsIt.Add("LubriTextIT");
		idsEs.Add("LubriTextES");

		// Last block, index 59, so every list holds 60 entries; a TextId whose value is 60 or more
		// makes the list indexer in GetTextById throw ArgumentOutOfRangeException.
		idsEn.Add("QUIT");
		idsFr.Add("QUITTER");
		idsDe.Add("VERLASSEN");
		idsIt.Add("USCIRE");
		idsEs.Add("DEJAR DE");
	}

	/// <summary>
	/// Picks the list for the current language and indexes it with id.GetHashCode(), which for an
	/// enum is the hash of its underlying value, equal to that value for the default int base. With
	/// lang FR and a TextId worth 1, the result is idsFr[1], VITESSE. Any other language, including
	/// OO, falls to the default branch and returns the TextId member's name, so the text shown
	/// before a language is chosen is the enum name itself.
	/// </summary>
	public static string GetTextById(TextId id)
	{
		switch(lang)
		{
		case LangId.EN:
			return idsEn[id.GetHashCode()];
		case LangId.FR:
			return idsFr[id.GetHashCode()];
		case LangId.DE:
			return idsDe[id.GetHashCode()];
		case LangId.IT:
			return idsIt[id.GetHashCode()];
		case LangId.ES:
			return idsEs[id.GetHashCode()];
		default:
			return id.ToString();
		}
	}

	/// <summary>
	/// None of these handlers is called from this class's own code. Each sets the static language
	/// for every later GetTextById call, and moving lang away from OO is what makes LoadManager
	/// hide the language bar and load the main menu.
	/// </summary>
	private void OnClickEN()
	{	lang = LangId.EN;	}
	private void OnClickFR()
	{	lang = LangId.FR;	}
	private void OnClickDE()
	{	lang = LangId.DE;	}
	private void OnClickIT()
	{	lang = LangId.IT;	}
	private void OnClickES()
	{	lang = LangId.ES;	}
}
