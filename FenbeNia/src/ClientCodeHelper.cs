/*
 * Turns a free-text client code into a ClientCode value. It lowercases the input and matches it
 * against a fixed set of lowercase string labels in one switch. Each matched label returns the
 * enum member spelled the same way, so label text and member name stay in step. A null input and
 * any string that matches no label exactly both yield ClientCode.defaultCode. The helper keeps no
 * state and needs no setup, so callers may use it from anywhere and in any order.
 */
using System;
using System.Web;
using Zalronia.Core;

namespace FenbeNia
{
    /// <summary>
    /// Has no fields or instance members, and its one method is static, so callers never need to
    /// construct it.
    /// </summary>
    public class ClientCodeHelper
    {

        /// <summary>
        /// Returns defaultCode instead of throwing for input it cannot place, so the result alone
        /// cannot tell a null code from an unknown one. If that difference matters to a caller, it
        /// must be checked before calling.
        /// </summary>
        public static ClientCode GetClientCode(string code)
        {
            // The null guard keeps ToLower from being called on a null reference, which would
            // throw NullReferenceException. A null input skips the switch and falls through to the
            // final return.
            if (code != null)
            {
                // Lowercasing first makes matching case-insensitive: "ELROZO" and "Elrozo" both
                // become "elrozo" and hit the first label. ToLower() with no argument applies the
                // current culture's casing rules. No trimming is done, so " elrozo" with a leading
                // space matches nothing and returns defaultCode.
                switch (code.ToLower())
                {
                    // Every label must be written in lowercase, because the switch only ever sees
                    // lowercased text; a label containing a capital letter could never be reached.
                    // C# rejects duplicate case labels at compile time, so each string maps to
                    // exactly one member.
                    case "elrozo": return ClientCode.elrozo;
                    case "calrinex": return ClientCode.calrinex;
                    case "zalmelin": return ClientCode.zalmelin;
                    case "peldenex": return ClientCode.peldenex;
                    case "rallelor": return ClientCode.rallelor;
                    // Some cases put the return on its own line, but the layout has no effect.
                    // Each case still returns directly, so no label falls through to the next.
                    case "quadedor":
                        return ClientCode.quadedor;
                    case "briroza":
                        return ClientCode.briroza;

                    case "bravinor":
                        return ClientCode.bravinor;

                    case "renritra":
                        return ClientCode.renritra;

                    case "dalsarel":
                        return ClientCode.dalsarel;

                    // Short labels like this one match only that exact lowercased string. A longer
                    // input that merely starts with these letters does not land here.
                    case "aws":
                        return ClientCode.aws;

                    case "ya": 
                        return ClientCode.ya;
                    case "soldevel":
                        return ClientCode.soldevel;

                    case "bradalia":
                        return ClientCode.bradalia;

                    case "obroto":
                        return ClientCode.obroto;

                    case "mitavio":
                        return ClientCode.mitavio;

                    case "taltatec":
                        return ClientCode.taltatec;

                    case "lanvarex":
                        return ClientCode.lanvarex;

                    case "shorts":
                        return ClientCode.shorts;
                    case "elrotor":
                        return ClientCode.elrotor;

                    case "lanvera":
                        return ClientCode.lanvera;
                    case "perry":
                        return ClientCode.perry;

                    case "weald":
                        return ClientCode.weald;
                    case "dalletia":
                        return ClientCode.dalletia;
                    case "belteza":
                        return ClientCode.belteza;
                    case "welrenex":
                        return ClientCode.welrenex;
                    case "zalrilio":
                        return ClientCode.zalrilio;
                    case "jaldetro":
                        return ClientCode.jaldetro;
                    case "talrolix":
                        return ClientCode.talrolix;
                    case "selrolin":
                        return ClientCode.selrolin;
                    case "cytavel":
                        return ClientCode.cytavel;
                    case "norratra":
                        return ClientCode.norratra;
                    case "peldaria":
                        return ClientCode.peldaria;
                    case "fentevio":
                        return ClientCode.fentevio;

                    case "talmero":
                        return ClientCode.talmero;
                    case "soldetec":
                        return ClientCode.soldetec;

                    case "zenvotec":
                        return ClientCode.zenvotec;

                    case "selvovan":
                        return ClientCode.selvovan;
                    case "nordavan":
                        return ClientCode.nordavan;
                    case "cydaria":
                        return ClientCode.cydaria;
                    case "lorbezo":
                        return ClientCode.lorbezo;
                    case "galdalin":
                        return ClientCode.galdalin;
                    case "valdebex":
                        return ClientCode.valdebex;

                    case "collard":
                        return ClientCode.collard;

                    case "isl":
                        return ClientCode.isl;

                    case "cytarix":
                        return ClientCode.cytarix;

                    case "dorsaren":
                        return ClientCode.dorsaren;

                    case "belrovan":
                        return ClientCode.belrovan;

                    // Compound labels run their words together with no spaces or punctuation, so
                    // input must arrive in the same joined form. For example, "Dalnebex Recycling"
                    // lowercases to "dalnebex recycling", which has a space, and reaches the
                    // default branch.
                    case "dalnebexrecycling":
                        return ClientCode.dalnebexrecycling;

                    case "zalsadex":
                        return ClientCode.zalsadex;

                    case "fenrivan":
                        return ClientCode.fenrivan;

                    case "jalbenia":
                        return ClientCode.jalbenia;

                    case "syvotro":
                        return ClientCode.syvotro;
                    case "ellgiarecycling":
                        return ClientCode.ellgiarecycling;
                    case "prilerel":
                        return ClientCode.prilerel;
                    case "pelneria":
                        return ClientCode.pelneria;

                    case "galbevelquarries":
                        return ClientCode.galbevelquarries;

                    case "alvonor":
                        return ClientCode.alvonor;
                    case "melmenex":
                        return ClientCode.melmenex;

                    case "lordano":
                        return ClientCode.lordano;
                    case "zenriria":
                        return ClientCode.zenriria;

                    case "belteniarecycling":
                        return ClientCode.belteniarecycling;

                    case "quabero":
                        return ClientCode.quabero;

                    case "alreren":
                        return ClientCode.alreren;

                    case "lormevel":
                        return ClientCode.lormevel;

                    case "velmetor":
                        return ClientCode.velmetor;

                    case "brinono":
                        return ClientCode.brinono;

                    case "synergy":
                        return ClientCode.synergy;

                    case "ralvalix":
                        return ClientCode.ralvalix;

                    case "weldatorcontracting":
                        return ClientCode.weldatorcontracting;
                    case "gallevia":
                        return ClientCode.gallevia;
                    case "lorbevo":
                        return ClientCode.lorbevo;
                    case "draviren":
                        return ClientCode.draviren;
                    case "belrevio":
                        return ClientCode.belrevio;
                    // Position in the switch carries no meaning: this label and the plain
                    // "zenririo" label further down each return their own member whatever order
                    // the two cases are in.
                    case "zenririomanagement":
                        return ClientCode.zenririomanagement;
                    case "beldafen":
                        return ClientCode.beldafen;
                    case "valtevo":
                        return ClientCode.valtevo;
                    case "syvitec":
                        return ClientCode.syvitec;
                    case "telriria":
                        return ClientCode.telriria;
                    case "selvevex":
                        return ClientCode.selvevex;
                    case "dortavik":
                        return ClientCode.dortavik;
                    case "mivetec":
                        return ClientCode.mivetec;

                    case "belrovia":
                        return ClientCode.belrovia;
                    // The two labels beginning "obrien" return distinct members. Another code with
                    // that start would need its own case and its own enum member.
                    case "obrienmarsden":
                        return ClientCode.obrienmarsden;
                    case "obriendemo":
                        return ClientCode.obriendemo;
                    case "dalbenex":
                        return ClientCode.dalbenex;

                    case "bravara":
                        return ClientCode.bravara;

                    case "rallaren":
                        return ClientCode.rallaren;

                    case "solnenixservices":
                        return ClientCode.solnenixservices;

                    case "quabevio":
                        return ClientCode.quabevio;

                    case "quasavel":
                        return ClientCode.quasavel;

                    case "braverexbuildingsupplies":
                        return ClientCode.braverexbuildingsupplies;
                    case "veltevik":
                        return ClientCode.veltevik;
                    case "rendadex":
                        return ClientCode.rendadex;
                    case "dorsarel":
                        return ClientCode.dorsarel;
                    case "news":
                        return ClientCode.news;
                    case "renvara":
                        return ClientCode.renvara;
                    case "ixbelia":
                        return ClientCode.ixbelia;
                    case "veldevel":
                        return ClientCode.veldevel;
                    case "drarenex":
                        return ClientCode.drarenex;
                    case "norrevo":
                        return ClientCode.norrevo;
                    // To add a client, the ClientCode enum needs the new member and this switch
                    // needs a lowercase case returning it. A member added only to the enum is
                    // never produced by this method, since it returns only the members listed here
                    // or defaultCode.
                    case "mvvbaldovie":
                        return ClientCode.mvvbaldovie;
                    case "peltebex":
                        return ClientCode.peltebex;
                    case "gardetor":
                        return ClientCode.gardetor;
                    case "garnomex":
                        return ClientCode.garnomex;
                    case "cylatec":
                        return ClientCode.cylatec;
                    case "talmevia":
                        return ClientCode.talmevia;
                    case "obnedorquarry":
                        return ClientCode.obnedorquarry;
                    case "lanridor":
                        return ClientCode.lanridor;
                    case "veldelio":
                        return ClientCode.veldelio;
                    case "soldarix":
                        return ClientCode.soldarix;
                    case "garvara":
                        return ClientCode.garvara;
                    case "norsatro":
                        return ClientCode.norsatro;
                    case "hoddamcontracting":
                        return ClientCode.hoddamcontracting;
                    case "fendaria":
                        return ClientCode.fendaria;
                    case "welterix":
                        return ClientCode.welterix;
                    case "allator":
                        return ClientCode.allator;
                    case "belrenia":
                        return ClientCode.belrenia;
                    case "telbelia":
                        return ClientCode.telbelia;
                    case "jalravio":
                        return ClientCode.jalravio;
                    case "zenririo":
                        return ClientCode.zenririo;
                    case "melbelia":
                        return ClientCode.melbelia;
                    case "obribex":
                        return ClientCode.obribex;
                    case "elvarex":
                        return ClientCode.elvarex;
                    case "peltalin":
                        return ClientCode.peltalin;
                    case "calnovo":
                        return ClientCode.calnovo;
                    case "velmetix":
                        return ClientCode.velmetix;
                    case "misaro":
                        return ClientCode.misaro;
                    case "calvotor":
                        return ClientCode.calvotor;
                    case "tallania":
                        return ClientCode.tallania;
                    case "pelvarel":
                        return ClientCode.pelvarel;
                    case "syralia":
                        return ClientCode.syralia;
                    case "renvinix":
                        return ClientCode.renvinix;
                    // Words such as "and", "son" and "ltd" are part of the label text. So "galrira
                    // & son" or "galriraandsons" match nothing and fall to the default branch.
                    case "galriraandson":
                        return ClientCode.galriraandson;
                    case "sollevanquarryltd":
                        return ClientCode.sollevanquarryltd;
                    case "calberex":
                        return ClientCode.calberex;
                    // Labels that share the "mvv" start each need their full text to match. "mvv"
                    // alone, or "mvvdevon" without the rest, returns defaultCode.
                    case "mvvdevonport":
                        return ClientCode.mvvdevonport;
                    case "fowlescrushedconcreteltd":
                        return ClientCode.fowlescrushedconcreteltd;
                    case "norrotro":
                        return ClientCode.norrotro;
                    case "torvorialtd":
                        return ClientCode.torvorialtd;
                    case "selviriasuppliersltd":
                        return ClientCode.selviriasuppliersltd;
                    case "welmevioandsonsltd":
                        return ClientCode.welmevioandsonsltd;
                    case "brasatec":
                        return ClientCode.brasatec;
                    case "mvvridham":
                        return ClientCode.mvvridham;
                    case "renbetix":
                        return ClientCode.renbetix;
                    case "talvalio":
                        return ClientCode.talvalio;
                    // Each label must match the whole string, not a prefix. "peldaria" gives
                    // peldaria and "peldariapoly" gives peldariapoly, so neither label hides the
                    // other.
                    case "peldariapoly":
                        return ClientCode.peldariapoly;
                    case "torletec":
                        return ClientCode.torletec;
                    // Any non-null lowercased string without a matching label ends here and yields
                    // defaultCode, the same result a null input gets from the final return.
                    default: return ClientCode.defaultCode;
                }
            }
            // Reached only when code is null, because every non-null input returns from inside the
            // switch, through either a matching label or the default branch.
            return ClientCode.defaultCode;
        }
    }
}
