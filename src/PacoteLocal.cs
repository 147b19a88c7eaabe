/*
 * Reads and writes packages, their item rows and address settings through one shared entity
 * context held in m_Context. Every public method runs its work inside try/catch and returns a
 * MessageResponse: Result is set on success, and on failure an error message goes into Exceptions,
 * so callers check that list rather than catching. A package is created with CriarPacote, which
 * fills in its Id. SalvarItem then adds or updates items under that Id, GetPacoteAbertoItens reads
 * them back with header data, and ApagarPacoteAberto removes items and header together. CloseAll
 * disposes the context and must come last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Coruja.Model;
using Utility.Comunication;
using Utility;
using Utility.Entity;
using System.Globalization;

namespace Coletor.LocalData
{
    public class PacoteLocal
    {
        /// <summary>
        /// Every method below uses this one context, so staged changes and tracked rows are shared
        /// between calls until CloseAll disposes it.
        /// </summary>
        private DTCorujaEntities m_Context = null;

        System.Globalization.CultureInfo cultureEng = new System.Globalization.CultureInfo("en-US");

        /// <summary>
        /// CloseAll disposes this context too, even though the caller supplied it.
        /// </summary>
        public PacoteLocal(DTCorujaEntities entityContext)
        {
            m_Context = entityContext;
        }

        public PacoteLocal()
        {
            m_Context = new DTCorujaEntities();
        }

        /// <summary>
        /// After this, any method's access to the context throws inside its try block, so the
        /// failure comes back through response.Exceptions rather than as a thrown exception.
        /// </summary>
        public void CloseAll()
        {
            m_Context.Dispose();
        }
        /// <summary>
        /// param.Codigo is compared against both NFSaida and Codigo, so the caller may pass either
        /// value. When nothing matches, Result stays null and Exceptions stays empty.
        /// </summary>
        public MessageResponse<PacoteLocalModel> GetPacote(PacoteLocalModel param)
        {
            MessageResponse<PacoteLocalModel> response = new MessageResponse<PacoteLocalModel>();
            try
            {
                response.Result = m_Context.Pacote.Where(p => p.NFSaida == param.Codigo || p.Codigo == param.Codigo).Select(p => new PacoteLocalModel()
                    {
                        Id = p.Id,
                        NFSaida = p.NFSaida,
                        Codigo = p.Codigo,
                        Caixa = p.Caixa,
                        Usuario = p.Usuario,
                        Cliente = p.Cliente,
                        Filial = p.Filial,
                        Moeda = p.Moeda,
                        TabelaPreco = p.TabelaPreco,
                        TabelaPrecoDesc = p.TabelaPrecoDesc,
                        Transportadora = p.Transportadora
                    }).FirstOrDefault();
            }
            catch (Exception ex)
            {
                // Only one level is unwrapped: the inner exception's message is used if there is
                // one, otherwise the outer message.
                response.Exceptions.Add(new MessageResponseException(ex.InnerException != null ? ex.InnerException.Message : ex.Message));
            }

            return response;
        }

        /// <summary>
        /// The inner join with Pacote supplies NF_Saida and ChaveNFE from the header row. Items
        /// whose PacoteId has no header row are left out. The result is an empty list when the
        /// package has no items.
        /// </summary>
        public MessageResponse<List<PacoteItemLocalModel>> GetPacoteAbertoItens(PacoteItemLocalModel param)
        {
            MessageResponse<List<PacoteItemLocalModel>> response = new MessageResponse<List<PacoteItemLocalModel>>();
            try
            {
                // Cor, Pedido and Produto are trimmed in the projection, so callers get them
                // without padding. The other text fields are returned as stored.
                response.Result = m_Context.PacoteItens.Join(m_Context.Pacote, p => p.PacoteId, pc => pc.Id,
                    (p, pc) => new { p, pc })
                    .Where(h => h.p.PacoteId == param.PacoteId)
                    .Select(h => new PacoteItemLocalModel()
                    {
                        Id = h.p.Id,
                        PacoteId = h.p.PacoteId,
                        Cor = h.p.Cor.Trim(),
                        Pedido = h.p.Pedido.Trim(),
                        Produto = h.p.Produto.Trim(),
                        QtdeValidado = h.p.QtdeValidado,
                        Tamanho = h.p.Tamanho,
                        Caixa = h.p.Caixa,
                        CorDesc = h.p.CorDesc,
                        NF_Saida = h.pc.NFSaida,
                        ChaveNFE = h.pc.Codigo,
                        ProdutoDesc = h.p.ProdutoDesc,
                        Qtde = h.p.Qtde,
                        QtdeEmbalagem = h.p.QtdeEmbalagem,
                        TamanhoDesc = h.p.TamanhoDesc,
                        CodigoBarra = h.p.CodigoBarra,
                        Preco = h.p.Preco,
                        Endereco = h.p.Endereco,
                        ItemImpressao = h.p.ItemImpressao
                    }).ToList();
            }
            catch (Exception ex)
            {
                response.Exceptions.Add(new MessageResponseException(ex.InnerException != null ? ex.InnerException.Message : ex.Message));
            }

            return response;
        }

        /// <summary>
        /// All item removals and the header removal are staged first, then committed by the single
        /// SaveChanges call. Result is true even when no package with param.Id existed.
        /// </summary>
        public MessageResponse<bool> ApagarPacoteAberto(PacoteLocalModel param)
        {
            MessageResponse<bool> response = new MessageResponse<bool>();
            try
            {
                var lstItens = m_Context.PacoteItens.Where(c => c.PacoteId == param.Id);

                if (lstItens != null)
                {
                    foreach (var item in lstItens)
                    {
                        m_Context.PacoteItens.Remove(item);
                    }
                }

                var pacote = m_Context.Pacote.Where(c => c.Id == param.Id).FirstOrDefault();

                if (pacote != null)
                {
                    m_Context.Pacote.Remove(pacote);
                }

                m_Context.SaveChanges();
                // Reached only after SaveChanges succeeds. On any exception Result keeps its
                // default of false.
                response.Result = true;
            }
            catch (Exception ex)
            {
                response.Exceptions.Add(new MessageResponseException(ex.InnerException != null ? ex.InnerException.Message : ex.Message));
            }

            return response;
        }

        /// <summary>
        /// Refuses to create a second package for the same trimmed NFSaida. In that case it returns
        /// the error in Exceptions with Result null. A null Codigo or NFSaida throws before
        /// anything is added, and the catch reports it.
        /// </summary>
        public MessageResponse<PacoteLocalModel> CriarPacote(PacoteLocalModel param)
        {
            MessageResponse<PacoteLocalModel> response = new MessageResponse<PacoteLocalModel>();
            try
            {
                var qtde = m_Context.Pacote.Where(c => c.NFSaida == param.NFSaida.Trim()).Count();

                if (qtde > 0)
                {
                    response.Exceptions.Add(new MessageResponseException("A nota fiscal já existe e não pode ser recriado"));
                    return response;
                }

                Pacote p = new Pacote();

                // Codigo and NFSaida are stored trimmed. This matches the trimmed duplicate check
                // above, so " 123" and "123" count as the same invoice.
                p.Codigo = param.Codigo.Trim();
                p.Caixa = param.Caixa;
                p.NFSaida = param.NFSaida.Trim();
                p.Usuario = param.Usuario;
                p.Cliente = param.Cliente;
                p.Filial = param.Filial;
                p.Moeda = param.Moeda;
                p.TabelaPreco = param.TabelaPreco;
                p.TabelaPrecoDesc = param.TabelaPrecoDesc;
                p.Transportadora = param.Transportadora;

                m_Context.Pacote.Add(p);
                m_Context.SaveChanges();

                // The Id generated on save is written back into the caller's own param object,
                // which is then returned as Result.
                param.Id = p.Id;
                response.Result = param;
            }
            catch (Exception ex)
            {
                response.Exceptions.Add(new MessageResponseException(ex.InnerException != null ? ex.InnerException.Message : ex.Message));
            }

            return response;
        }

        /// <summary>
        /// Adds or updates an item keyed on CodigoBarra, Pedido, Caixa and PacoteId together.
        /// Descriptive fields are written only when the row is first created.
        /// </summary>
        public MessageResponse<PacoteItemLocalModel> SalvarItem(PacoteItemLocalModel param)
        {
            MessageResponse<PacoteItemLocalModel> response = new MessageResponse<PacoteItemLocalModel>();
            try
            {
                var p = m_Context.PacoteItens.Where(c => c.CodigoBarra == param.CodigoBarra &&
                    c.Pedido == param.Pedido && c.Caixa == param.Caixa && c.PacoteId == param.PacoteId).FirstOrDefault();

                // No matching row yet, so a new one is built from param and added to the context.
                // An existing row keeps its original product, price and description data.
                if (p == null)
                {
                    p = new PacoteItens();
                    p.PacoteId = param.PacoteId;
                    p.Caixa = param.Caixa;
                    p.Pedido = param.Pedido;
                    p.Produto = param.Produto;
                    p.Tamanho = param.Tamanho;
                    p.Cor = param.Cor;
                    p.CorDesc = param.CorDesc;
                    p.ProdutoDesc = param.ProdutoDesc;
                    p.Qtde = param.Qtde;
                    p.QtdeEmbalagem = param.QtdeEmbalagem;
                    p.TamanhoDesc = param.TamanhoDesc;
                    p.CodigoBarra = param.CodigoBarra;
                    p.Preco = param.Preco;
                    p.ItemImpressao = param.ItemImpressao;

                    m_Context.PacoteItens.Add(p);
                }

                // Endereco and QtdeValidado are replaced on every call, not summed. For example,
                // saving the same barcode, order and box with QtdeValidado 1 and then 2 leaves one
                // row holding 2.
                p.Endereco = param.Endereco;
                p.QtdeValidado = param.QtdeValidado;

                m_Context.SaveChanges();

                param.Id = p.Id;
                response.Result = param;
            }
            catch (Exception ex)
            {
                response.Exceptions.Add(new MessageResponseException(ex.InnerException != null ? ex.InnerException.Message : ex.Message));
            }

            return response;
        }

        /// <summary>
        /// Only types with Ativo == true are returned. The result is an empty list when none are
        /// active.
        /// </summary>
        public MessageResponse<List<EnderecoTipoModel>> GetEnderecosTipo()
        {
            MessageResponse<List<EnderecoTipoModel>> response = new MessageResponse<List<EnderecoTipoModel>>();

            try
            {
                response.Result = m_Context.EnderecoTipo.Where(p => p.Ativo == true).Select(p => new EnderecoTipoModel()
                {
                    Id = p.Id,
                    Descricao = p.Descricao,
                    Ativo = p.Ativo
                }).ToList();
            }
            catch (Exception ex)
            {
                response.Exceptions.Add(new MessageResponseException(ex.InnerException != null ? ex.InnerException.Message : ex.Message));
            }

            return response;
        }

        /// <summary>
        /// Returns the first EnderecoConfig row that joins to an existing EnderecoTipo, with the
        /// type nested in Tipo. A config whose type id has no matching row is skipped, and Result
        /// is null when nothing joins. The type is not filtered by Ativo here.
        /// </summary>
        public MessageResponse<EnderecoConfigModel> GetEnderecoConfig()
        {
            MessageResponse<EnderecoConfigModel> response = new MessageResponse<EnderecoConfigModel>();

            try
            {
                response.Result = m_Context.EnderecoConfig.Join(m_Context.EnderecoTipo, p => p.TipoEndereco, t => t.Id,
                    (p, t) => new EnderecoConfigModel()
                    {
                        Id = p.Id,
                        QtdeEnd = p.QtdeEnderecos,
                        TipoId = p.TipoEndereco,
                        Tipo = new EnderecoTipoModel()
                        {
                            Id = t.Id,
                            Descricao = t.Descricao,
                            Ativo = t.Ativo
                        }
                    }
                    ).FirstOrDefault();
            }
            catch (Exception ex)
            {
                response.Exceptions.Add(new MessageResponseException(ex.InnerException != null ? ex.InnerException.Message : ex.Message));
            }

            return response;
        }

        /// <summary>
        /// Updates the row with param.Id, or inserts a new one when no row has that Id, such as 0
        /// for a new config. Only QtdeEnd and TipoId are stored; param.Tipo is ignored.
        /// </summary>
        public MessageResponse<EnderecoConfigModel> SalvarEnderecoConfig(EnderecoConfigModel param)
        {
            MessageResponse<EnderecoConfigModel> response = new MessageResponse<EnderecoConfigModel>();
            try
            {
                var p = m_Context.EnderecoConfig.Where(c => c.Id == param.Id).FirstOrDefault();

                if (p == null)
                {
                    p = new EnderecoConfig();
                    m_Context.EnderecoConfig.Add(p);
                }

                p.QtdeEnderecos = param.QtdeEnd;
                p.TipoEndereco = param.TipoId;

                m_Context.SaveChanges();

                // Copying the generated Id back means a later save with the same param updates
                // this row instead of inserting another one.
                param.Id = p.Id;
                response.Result = param;
            }
            catch (Exception ex)
            {
                response.Exceptions.Add(new MessageResponseException(ex.InnerException != null ? ex.InnerException.Message : ex.Message));
            }

            return response;
        }
    }
}
