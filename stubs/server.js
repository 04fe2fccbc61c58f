// Stand-in for the backend API and the conversations server, on 127.0.0.1 and the port in PORT.
// GET /api/user answers the user (users.json) whose api_key is the bearer key, else 401.
// Namespace /conversations takes clients whose handshake token verifies with JWT_SECRET; their audio
// chunks for a meeting are appended to <STUB_RECEIVED>/<meeting>.raw.
const fs = require('fs');
const path = require('path');
const http = require('http');
const jwt = require('jsonwebtoken');
const { Server } = require('socket.io');

const users = require('./users.json');
const received = process.env.STUB_RECEIVED || path.join(__dirname, 'received');
fs.mkdirSync(received, { recursive: true });

const server = http.createServer((req, res) => {
  const user = users.find(u => req.headers.authorization === `Bearer ${u.api_key}`);
  if (req.url !== '/api/user') { res.writeHead(404); return res.end(); }
  if (!user) { res.writeHead(401); return res.end(); }
  res.writeHead(200, { 'Content-Type': 'application/json' });
  res.end(JSON.stringify({ user: { id: user.id, current_meeting_id: user.current_meeting_id } }));
});

const conversations = new Server(server).of('/conversations');
conversations.use((socket, next) => {
  try {
    socket.data.user = jwt.verify(socket.handshake.query.token, process.env.JWT_SECRET);
    next();
  } catch (error) {
    console.log(`refused token: ${error.message}`);
    next(new Error('unauthorized'));
  }
});
conversations.on('connection', socket => {
  const id = socket.data.user.id;
  console.log(`user ${id} connected`);
  socket.on('joinConversationRoom', room => {
    socket.join(room);
    console.log(`user ${id} joined room ${room}`);
  });
  socket.on('listeningToConversation', (meeting, bytes) => {
    fs.appendFileSync(path.join(received, `${meeting}.raw`), bytes);
    console.log(`user ${id} sent ${bytes.length} bytes for meeting ${meeting}`);
  });
  socket.on('disconnect', reason => console.log(`user ${id} disconnected: ${reason}`));
});

server.listen(process.env.PORT || 3000, '127.0.0.1', () => console.log(`listening on ${server.address().port}`));
